/*
 * Builds an HTML summary of a TextProcessParams object. Each setting becomes a row by filling
 * either the checked template (SettingsRowHtml) or the unchecked template (UnCheckedRow) with a
 * caption, and the joined rows are placed into the SettingsMainHtml page at the $$List$$ marker.
 * Captions live in static fields that start with built-in defaults. They are re-read from the
 * HtmlQueryExport translation section whenever TranslationManager raises LanguageChanged (once
 * InitLanguageChange has subscribed) and again at the start of every FormSettingsAsHtml call. The
 * conversion-scenario block appears only while NeedShowConversionScenario is true.
 */
#region
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Evmenex.Controls;
using Ralrilor.Digest.View;

#endregion

namespace Ralrilor.Digest
{
	/// <summary>
	/// Summary description for DigestSettingsHtmlFormer.
	/// </summary>
	public class DigestSettingsHtmlFormer
	{
		/// <summary>
		/// Marker in a row template that FormRow replaces with the row's text.
		/// </summary>
		public static String macroValue = "$$Value$$";

		/// <summary>
		/// Marker replaced with ExeDir, both in row templates and in the main page, so templates
		/// can refer to files beside the executable.
		/// </summary>
		public static String macroRootPath = "$$RootPath$$";

        /// <summary>
        /// Marker in SettingsMainHtml that receives the whole block of generated rows.
        /// </summary>
        public static String macroList = "$$List$$";

		public static String macroFlag = "$$Flag$$";
		/// <summary>
		/// Marker in Resource.Words that FormWords replaces with the culture's NativeName.
		/// </summary>
		public static String macroLanguage = "$$Language$$";

		/// <summary>
		/// Default captions. The language handler overwrites them, and it runs at every
		/// FormSettingsAsHtml call, so a value assigned to these public fields from outside lasts
		/// only until the next translation lookup that finds its key.
		/// </summary>
		public static String messageDigest = "Digest";
		public static String messageKeywords = "Keywords";
		public static String messageSource = "Source";
		public static String messageNamedEntities = "Named entitities";

		public static String messageDigestRelativeSize = "Digest relative size (in percents)";
		public static String messageDigestAbsoluteSize = "Digest absolute size (in sentences)";

		public static String messageKeywordsAbsoluteCount = "Define keywords count by myself";
		public static String messageKeywordsAutoCount = "Automaticlally detect keywords count";
		public static String messageSetExpression = "Detect set-expressions";

		public static String messageUnicodeNormalization = "Use Unicode normalization";
		public static String messageRemoveFormating = "Remove DOS-formating";

		public static String messageMyStopWords = "My stop-words";
        public static String messageMyKeywords = "My keywords";
       
        /// <summary>
        /// These captions are private and have no other writer than the language handler, so only
        /// translation can change them.
        /// </summary>
        private static String messageConverterScenario = "Convertion scenario";
        private static String messageConverterOCROnly = "Только OCR";
        private static String messageConverterPreferOCR = "OCR предпочтителен";
        private static String messageConverterVectorOnly = "Только векторный";
        private static String messageConverterPreferVector = "Векторный предпочтителен";
        
		/// <summary>
		/// Language marker texts, translated by the handler like the captions; flagNeText is not
		/// part of that handler and keeps its value.
		/// </summary>
		public static String flagRuText = "[Ru]";
		public static String flagEnText = "[En]";
		public static String flagDeText = "[De]";
		public static String flagNeText = "[&nbsp;&nbsp;&nbsp;&nbsp;]";
		/// <summary>
		/// Translation section name used for every lookup key in the handler.
		/// </summary>
		static private String _section = "HtmlQueryExport";
        /// <summary>
        /// Read once when the type is initialised, so a later assignment to IOSync.ExeDirectory
        /// does not change what the rows and page receive.
        /// </summary>
        public static readonly String ExeDir = IOSync.ExeDirectory;
        /// <summary>
        /// When false, FormSettingsAsHtml skips the conversion-scenario block entirely.
        /// </summary>
        public static Boolean NeedShowConversionScenario = false;
		/// <summary>
		/// Each call adds another subscription, so the handler runs once per call made here
		/// whenever the language changes.
		/// </summary>
		public static void InitLanguageChange()
			{
				Evmenex.Controls.TranslationManager.LanguageChanged += TranslationManager_LanguageChanged;
			}

		/// <summary>
		/// Every lookup passes the field's current value as the default, so a key missing from the
		/// section leaves the field as it is, whether that is the built-in text or an earlier
		/// translation. Sender and e are not read, which lets FormSettingsAsHtml call it directly
		/// with nulls.
		/// </summary>
		private static void TranslationManager_LanguageChanged(object sender, EventArgs e)
			{
				messageDigest = TranslationManager.GetString(_section, "messageDigest", messageDigest);
				messageKeywords = TranslationManager.GetString(_section, "messageKeywords", messageKeywords);
				messageSource = TranslationManager.GetString(_section, "messageSource", messageSource);
				messageNamedEntities = TranslationManager.GetString(_section, "messageNamedEntities", messageNamedEntities);
				messageDigestRelativeSize = TranslationManager.GetString(_section, "messageDigestRelativeSize", messageDigestRelativeSize);
				messageDigestAbsoluteSize = TranslationManager.GetString(_section, "messageDigestAbsoluteSize", messageDigestAbsoluteSize);
				messageKeywordsAbsoluteCount = TranslationManager.GetString(_section, "messageKeywordsAbsoluteCount", messageKeywordsAbsoluteCount);
				messageKeywordsAutoCount = TranslationManager.GetString(_section, "messageKeywordsAutoCount", messageKeywordsAutoCount);
				messageSetExpression = TranslationManager.GetString(_section, "messageSetExpression", messageSetExpression);
				messageUnicodeNormalization = TranslationManager.GetString(_section, "messageUnicodeNormalization", messageUnicodeNormalization);
				messageRemoveFormating = TranslationManager.GetString(_section, "messageRemoveFormating", messageRemoveFormating);
				messageMyStopWords = TranslationManager.GetString(_section, "messageMyStopWords", messageMyStopWords);
				messageMyKeywords = TranslationManager.GetString(_section, "messageMyKeywords", messageMyKeywords);

				messageConverterScenario = TranslationManager.GetString(_section, "messageConverterScenario", messageConverterScenario);
				messageConverterOCROnly = TranslationManager.GetString(_section, "messageConverterOCROnly", messageConverterOCROnly);
				messageConverterPreferOCR = TranslationManager.GetString(_section, "messageConverterPreferOCR", messageConverterPreferOCR);
				messageConverterVectorOnly = TranslationManager.GetString(_section, "messageConverterVectorOnly", messageConverterVectorOnly);
				messageConverterPreferVector = TranslationManager.GetString(_section, "messageConverterPreferVector", messageConverterPreferVector);
				flagRuText = TranslationManager.GetString(_section, "flagRuText", flagRuText);
				flagEnText = TranslationManager.GetString(_section, "flagEnText", flagEnText);
				flagDeText = TranslationManager.GetString(_section, "flagDeText", flagDeText);

			}
		#region Static Methods

		/// <summary>
		/// Refreshes captions first, even for null settings, then returns null if there are no
		/// settings. Sections are emitted in a fixed order: digest, keywords, named entities and
		/// source, preprocessing, the optional conversion scenario, user keywords, and user stop
		/// words. An empty line separates the groups.
		/// </summary>
		public static string FormSettingsAsHtml(TextProcessParams settings)
		{
			TranslationManager_LanguageChanged(null, null);
			if (settings == null)
			{
				return null;
			}
			StringBuilder rows = new StringBuilder();

			rows.AppendLine(ShowDigestSettings(settings));
			rows.AppendLine(Resource.EmptyString);
			rows.AppendLine(ShowKeywordsSettings(settings));
			rows.AppendLine(Resource.EmptyString);
			// Named entities and source are single on/off rows with no sub-settings.
			rows.AppendLine(ShowRequisitions(settings, Requisitions.NamedEntities, "<b>" + messageNamedEntities + "</b>"));
			rows.AppendLine(ShowRequisitions(settings, Requisitions.Source, "<b>" + messageSource + "</b>"));
			rows.AppendLine(Resource.EmptyString);

			rows.AppendLine(ShowPreprocessingSettings(settings));
			rows.AppendLine(Resource.EmptyString);
            if (NeedShowConversionScenario)
            {
                rows.AppendLine(ShowConversionScenario(settings));
                rows.AppendLine(Resource.EmptyString);
            }
			// ShowWords yields an empty string for a null or empty list, yet AppendLine still adds
			// a line break for it.
			rows.AppendLine(ShowWords(settings.AdditionalKeywords, "<b>" + messageMyKeywords + "</b>"));
			rows.AppendLine(Resource.EmptyString);
			rows.AppendLine(ShowWords(settings.LocalStopWords, "<b>" + messageMyStopWords + "</b>"));
			rows.AppendLine(Resource.EmptyString);
			// The root path is replaced in the page before the rows are inserted, so $$RootPath$$
			// text arriving inside row values (for example a user keyword) is not replaced.
			String res = Resource.SettingsMainHtml.Replace(macroRootPath, ExeDir);
			return res.Replace(macroList, rows.ToString());
		}
		
 		/// <summary>
 		/// The row is checked when any bit of the requested flag is set in settings.Requisitions.
 		/// </summary>
 		private static string ShowRequisitions(TextProcessParams settings, Requisitions requisitions, String message)
 		{
 			if ((settings.Requisitions & requisitions) != 0)
 			{
 				return FormRow(Resource.SettingsRowHtml, message);
 			}
 			return FormRow(Resource.UnCheckedRow, message);
 		}

		/// <summary>
		/// The header row is always written. When the digest is not requested, the size rows are
		/// omitted. Otherwise the sign of DigestSize chooses the mode: negative means relative
		/// size, positive means absolute size, and zero leaves both size rows unchecked.
		/// </summary>
		private static String ShowDigestSettings(TextProcessParams settings)
		{
			StringBuilder rows = new StringBuilder();
			rows.AppendLine(ShowRequisitions(settings, Requisitions.Digest, "<b>" + messageDigest + "</b>"));
			if ((settings.Requisitions & Requisitions.Digest) == 0)
			{
				return rows.ToString();
			}
			// The relative value is shown as -DigestSize/100 with integer division, e.g.
			// DigestSize -2550 is displayed as 25.
			if (settings.DigestSize < 0)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageDigestRelativeSize + " : " + (-settings.DigestSize/100)));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageDigestRelativeSize));
			}
			if (settings.DigestSize > 0)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageDigestAbsoluteSize + " : " + settings.DigestSize));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageDigestAbsoluteSize));
			}
			return rows.ToString();
		}

		/// <summary>
		/// When keywords are requested, KeywordsNumber above zero shows as an explicit count,
		/// exactly zero marks automatic detection, and a negative value leaves both count rows
		/// unchecked. The set-expression row follows regardless.
		/// </summary>
		private static String ShowKeywordsSettings(TextProcessParams settings)
		{
			StringBuilder rows = new StringBuilder();
			rows.AppendLine(ShowRequisitions(settings, Requisitions.Keywords, "<b>" + messageKeywords + "</b>"));
			if ((settings.Requisitions & Requisitions.Keywords) == 0)
			{
				return rows.ToString();
			}

			if (settings.KeywordsNumber > 0)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageKeywordsAbsoluteCount + " : " + settings.KeywordsNumber));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageKeywordsAbsoluteCount));
			}

			if (settings.KeywordsNumber == 0)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageKeywordsAutoCount));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageKeywordsAutoCount));
			}

			if (settings.DetectSetExpression)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageSetExpression));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageSetExpression));
			}
			return rows.ToString();
		}

		/// <summary>
		/// Always emits exactly two rows, unicode normalization then DOS-formatting removal, with
		/// no header caption.
		/// </summary>
		private static string ShowPreprocessingSettings(TextProcessParams settings)
		{
			StringBuilder rows = new StringBuilder();
			if (settings.PreprocessUnicodeNormalize)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageUnicodeNormalization));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageUnicodeNormalization));

			}

			if (settings.PreprocessDosFormatting)
			{
				rows.AppendLine(FormRow(Resource.SettingsRowHtml, messageRemoveFormating));
			}
			else
			{
				rows.AppendLine(FormRow(Resource.UnCheckedRow, messageRemoveFormating));
			}
			return rows.ToString();
		}

        /// <summary>
        /// Produces one checked row of the form "caption: scenario" for the four known OCR choices.
        /// For any other enum value it returns the bare caption text without a row template.
        /// </summary>
        private static String ShowConversionScenario(TextProcessParams settings)
        {
            String caption="<b>" + messageConverterScenario + "</b>: ";
            switch (settings.Ocr)
            {
                case TextProcessParams.OcrConverterSelectionParams.OCROnly:
                    return FormRow(Resource.SettingsRowHtml,caption+messageConverterOCROnly);

                case TextProcessParams.OcrConverterSelectionParams.PreferOCR:
                    return FormRow(Resource.SettingsRowHtml, caption + messageConverterPreferOCR);

                case TextProcessParams.OcrConverterSelectionParams.PreferVector:
                    return FormRow(Resource.SettingsRowHtml, caption + messageConverterPreferVector);

                case TextProcessParams.OcrConverterSelectionParams.VectorOnly:
                    return FormRow(Resource.SettingsRowHtml, caption + messageConverterVectorOnly);
            }
            return caption;

        }

		/// <summary>
		/// Writes a header row, then one row per language. Words sharing a Language are joined with
		/// single spaces in list order, and duplicates are kept. Languages follow the dictionary's
		/// enumeration order.
		/// </summary>
		private static string ShowWords(List<WeightedWordItem> words, String caption)
		{
			if (words == null || words.Count == 0)
			{
				return "";
			}
			StringBuilder rows = new StringBuilder();

			rows.AppendLine(FormRow(Resource.SettingsRowHtml, caption));
			Dictionary<CultureInfo, String> wordsByLanguage = new Dictionary<CultureInfo, string>();

			foreach (WeightedWordItem word in words)
			{
				if (wordsByLanguage.ContainsKey(word.Language))
				{
					// Appending to an existing entry keeps the words of one language on a single
					// row.
					wordsByLanguage[word.Language] = wordsByLanguage[word.Language] + ' ' + word.Word;
				}
				else
				{
					wordsByLanguage.Add(word.Language, word.Word);
				}
			}

			foreach (CultureInfo language in wordsByLanguage.Keys)
			{
				rows.AppendLine(FormWords(wordsByLanguage, language));
			}
			return rows.ToString();
		}

		/// <summary>
		/// The language name goes into the Words template first; FormRow then fills $$RootPath$$
		/// and puts the words into $$Value$$. A missing or empty entry yields an empty word string.
		/// </summary>
		private static string FormWords(Dictionary<CultureInfo, string> wordsByLanguage, CultureInfo lang)
		{
			String res = Resource.Words.Replace(macroLanguage, lang.NativeName);
			String strWord = "";
			if (wordsByLanguage.ContainsKey(lang))
			{
				strWord = wordsByLanguage[lang];
				if (String.IsNullOrEmpty(strWord))
				{
					strWord = "";
				}
			}
			return FormRow(res, strWord);
		}

		/// <summary>
		/// The root path is replaced before the value, so marker-like text inside the value is not
		/// itself substituted with ExeDir.
		/// </summary>
		private static string FormRow(String template, String text)
		{
			String res = template.Replace(macroRootPath, ExeDir);
            res = res.Replace(macroValue, text);
			return res;
		}

		private static string Translate()
		{
			return "";
		}

		#endregion
	}
}

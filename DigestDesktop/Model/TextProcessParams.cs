using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Ralrilor.Digest
{
	/// <summary>
	/// What the user wants from the digest server. The names of one value differ from file to file,
	/// so each value carries all of them.
	/// </summary>
	[Flags]
	public enum Requisitions
	{
		None = 0,
		Empty = None,
		Digest = 1,
		Summarization = Digest,
		Keywords = 2,
		KeyWords = Keywords,
		Entities = 4,
		NamedEntities = Entities,
		Source = 8,
		Structure = 16,
		Title = Structure,
		Format = Structure,
		SourceStructure = Source | Structure
	}

	/// <summary>
	/// A word of the user's own lists (my keywords, my stop words) in one language.
	/// </summary>
	public class WeightedWordItem
	{
		public readonly string Word;
		public readonly float Weight;
		public readonly CultureInfo Language;

		public WeightedWordItem(string word, float weight, CultureInfo lang)
		{
			Word = word;
			Weight = weight;
			Language = lang;
		}
	}

	/// <summary>
	/// A view that shows a part of the text processing settings and takes it back.
	/// </summary>
	public interface ITextSettings
	{
		void SetTextSettingsToView(TextProcessParams param);
		void GetTextSettingsFromView(TextProcessParams param);
	}

	/// <summary>
	/// Settings of one text processing request. Its XML is both the *.profile file and the
	/// query parameters sent to the server.
	/// </summary>
	public class TextProcessParams
	{
		/// <summary>
		/// How PDF and images are turned into text: the names of one scenario differ from file to file.
		/// </summary>
		public enum OcrConverterSelectionParams
		{
			PreferVector = 0,
			self = PreferVector,
			PreferFileConverter = PreferVector,
			VectorOnly = 1,
			self_forced = VectorOnly,
			OnlyFileConverter = VectorOnly,
			PreferOcr = 2,
			PreferOCR = PreferOcr,
			ocr_selected_last = PreferOcr,
			PreferOpticConverter = PreferOcr,
			VectorOrOcr = PreferOcr,
			OcrOnly = 3,
			OCROnly = OcrOnly,
			ocr_forced = OcrOnly,
			OnlyOpticConverter = OcrOnly,
			ExtractTextOnly = OcrOnly
		}

		public const string RootElementName = "TextProcessParams";

		public Requisitions Requisitions = Requisitions.Digest | Requisitions.Keywords | Requisitions.Entities | Requisitions.SourceStructure;
		/// <summary>
		/// Above 0: a number of sentences; below 0: a percent of the text multiplied by -100.
		/// </summary>
		public int DigestSize = -2000;
		/// <summary>
		/// 0: the number of keywords is chosen automatically.
		/// </summary>
		public int KeywordsNumber = 0;
		public bool DetectSetExpression = false;
		public bool PreprocessDosFormatting = false;
		public bool PreprocessUnicodeNormalize = false;
		public OcrConverterSelectionParams Ocr = OcrConverterSelectionParams.PreferVector;
		public List<WeightedWordItem> AdditionalKeywords = new List<WeightedWordItem>();
		public List<WeightedWordItem> LocalStopWords = new List<WeightedWordItem>();

		public TextProcessParams()
		{
		}

		public TextProcessParams(string xml)
		{
			XmlDocument document = new XmlDocument();
			document.PreserveWhitespace = true;
			document.LoadXml(xml);
			ReadXmlElement(document.DocumentElement);
		}

		public TextProcessParams(XmlElement element)
		{
			ReadXmlElement(element);
		}

		public string ToXmlString()
		{
			XmlDocument document = new XmlDocument();
			document.AppendChild(document.CreateElement(RootElementName));
			FillXmlElement(document.DocumentElement);
			return XmlUtility.ToXmlString(document);
		}

		/// <summary>
		/// Writes the settings as child elements of the given element.
		/// </summary>
		public void FillXmlElement(XmlElement element)
		{
			AddValue(element, "Requisitions", Requisitions.ToString());
			AddValue(element, "DigestSize", DigestSize.ToString(CultureInfo.InvariantCulture));
			AddValue(element, "KeywordsNumber", KeywordsNumber.ToString(CultureInfo.InvariantCulture));
			AddValue(element, "DetectSetExpression", XmlConvert.ToString(DetectSetExpression));
			AddValue(element, "PreprocessDosFormatting", XmlConvert.ToString(PreprocessDosFormatting));
			AddValue(element, "PreprocessUnicodeNormalize", XmlConvert.ToString(PreprocessUnicodeNormalize));
			AddValue(element, "Ocr", Ocr.ToString());
			AddWords(element, "AdditionalKeywords", AdditionalKeywords);
			AddWords(element, "LocalStopWords", LocalStopWords);
		}

		private void ReadXmlElement(XmlElement element)
		{
			foreach (XmlNode node in element.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				switch (child.Name)
				{
					case "Requisitions":
						Requisitions = (Requisitions)Enum.Parse(typeof(Requisitions), child.InnerText);
						break;
					case "DigestSize":
						DigestSize = int.Parse(child.InnerText, CultureInfo.InvariantCulture);
						break;
					case "KeywordsNumber":
						KeywordsNumber = int.Parse(child.InnerText, CultureInfo.InvariantCulture);
						break;
					case "DetectSetExpression":
						DetectSetExpression = XmlConvert.ToBoolean(child.InnerText);
						break;
					case "PreprocessDosFormatting":
						PreprocessDosFormatting = XmlConvert.ToBoolean(child.InnerText);
						break;
					case "PreprocessUnicodeNormalize":
						PreprocessUnicodeNormalize = XmlConvert.ToBoolean(child.InnerText);
						break;
					case "Ocr":
						Ocr = (OcrConverterSelectionParams)Enum.Parse(typeof(OcrConverterSelectionParams), child.InnerText);
						break;
					case "AdditionalKeywords":
						ReadWords(child, AdditionalKeywords);
						break;
					case "LocalStopWords":
						ReadWords(child, LocalStopWords);
						break;
				}
			}
		}

		private static void AddValue(XmlElement element, string name, string value)
		{
			element.AppendChild(element.OwnerDocument.CreateElement(name)).InnerText = value;
		}

		private static void AddWords(XmlElement element, string name, List<WeightedWordItem> words)
		{
			XmlElement list = (XmlElement)element.AppendChild(element.OwnerDocument.CreateElement(name));
			foreach (WeightedWordItem word in words)
			{
				XmlElement item = (XmlElement)list.AppendChild(element.OwnerDocument.CreateElement("Word"));
				item.SetAttribute("Language", LanguagesUtilites.LanguageToXmlString(word.Language));
				item.SetAttribute("Weight", XmlConvert.ToString(word.Weight));
				item.InnerText = word.Word;
			}
		}

		private static void ReadWords(XmlElement list, List<WeightedWordItem> words)
		{
			words.Clear();
			foreach (XmlElement item in list.GetElementsByTagName("Word"))
			{
				words.Add(new WeightedWordItem(item.InnerText, XmlConvert.ToSingle(item.GetAttribute("Weight")),
					LanguagesUtilites.XmlStringToLanguage(item.GetAttribute("Language"))));
			}
		}
	}
}

/*
 * Pairs a culture with a display name for four fixed languages. Languages lists them in the order
 * Neutral, German, English, Russian, and ToString yields the display name. DetectLanguage returns
 * the first entry whose culture Equals the given one, or null when none matches.
 */
#region
using System;
using System.Globalization;

#endregion

namespace Ralrilor.Digest.View
{
	internal class LanguageView
	{
		public readonly CultureInfo Language;
		public readonly String Text;

		private static readonly String neutralName = "Neutral";
		private static readonly String germanName = "German";
		private static readonly String englishName = "English";
		private static readonly String russianName = "Russian";

		/// <summary>
		/// These instances are public static fields that are not readonly, so reassigning one does
		/// not change the copy already stored in Languages.
		/// </summary>
		public static LanguageView Neutral = new LanguageView(new AdvancedCultureInfo("ne"), neutralName);
		public static LanguageView German = new LanguageView(new AdvancedCultureInfo("de"), germanName);
		public static LanguageView English = new LanguageView(new AdvancedCultureInfo("en"), englishName);
		public static LanguageView Russian = new LanguageView(new AdvancedCultureInfo("ru"), russianName);

		public static readonly LanguageView[] Languages = new LanguageView[] { Neutral, German, English, Russian };

		public LanguageView(CultureInfo language, String text)
		{
			Language = language;
			Text = text;
		}

		public override string ToString()
		{
			return Text;
		}

		public static LanguageView DetectLanguage(CultureInfo language)
		{
			foreach (LanguageView view in Languages)
			{
				if (view.Language.Equals(language))
				{
					return view;
				}
			}
			return null;
		}
	}
}

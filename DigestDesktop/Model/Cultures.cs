using System;
using System.Globalization;

namespace Ralrilor.Digest
{
	/// <summary>
	/// A language of the digest: a culture made by its name or its LCID.
	/// </summary>
	public class AdvancedCultureInfo : CultureInfo
	{
		public AdvancedCultureInfo(string name)
			: base(name)
		{
		}

		public AdvancedCultureInfo(int culture)
			: base(culture)
		{
		}
	}

	/// <summary>
	/// The language of words whose language is not known.
	/// </summary>
	public class InvariantCultureInfo : AdvancedCultureInfo
	{
		public static readonly InvariantCultureInfo Instance = new InvariantCultureInfo();

		private InvariantCultureInfo()
			: base("")
		{
		}
	}

	/// <summary>
	/// Languages as they are written in XML: the culture name, "" for the invariant language.
	/// </summary>
	public static class LanguagesUtilites
	{
		public static string LanguageToXmlString(CultureInfo language)
		{
			return language.Name;
		}

		public static CultureInfo XmlStringToLanguage(string language)
		{
			if (String.IsNullOrEmpty(language))
				return InvariantCultureInfo.Instance;
			return new AdvancedCultureInfo(language);
		}
	}
}

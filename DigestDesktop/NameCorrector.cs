/*
 * Strips a trailing \WordML.xml, \OpenDocument.xml or \PresentationML.xml from an entity name,
 * testing the three suffixes once each, in that order.
 */
namespace Ralrilor.Digest
{
	class NameCorrector
	{
		public const string WordML = @"\WordML.xml";
		public const string OpenDocument = @"\OpenDocument.xml";
		public const string PresentationML = @"\PresentationML.xml";

		public static string MakeNameCorrectly(string name)
		{
			name = MakeNameCorrectly(name, WordML);
			name = MakeNameCorrectly(name, OpenDocument);
			name = MakeNameCorrectly(name, PresentationML);
			return name;
		}

		private static string MakeNameCorrectly(string name, string removingPart)
		{
			int removedLocation = name.Length - removingPart.Length;
			// IndexOf finds the first match, so a name is trimmed only when the suffix first
			// occurs at its end.
			if (removedLocation >= 0 && name.IndexOf(removingPart) == removedLocation)
				return name.Substring(0, removedLocation);
			return name;
		}
	}
}

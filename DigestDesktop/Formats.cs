/*
 * Static format tests used to route a file: container (storage according to the conversion
 * library, or an Outlook 2007 message), PDF by the library's format id, and TIFF by extension plus
 * header.
 */
using System;
using System.IO;

using ASCnvLib=Evmenex.ASCnvLib;

namespace Ralrilor.Digest
{
	static class Formats
	{
		private static readonly string pdfID = "PDF";
		private static readonly string pdfExtention = ".pdf".ToLowerInvariant();
		private static readonly string tifExtention = ".tif".ToLowerInvariant();

		public static bool IsContainer(string filename, byte[] data)
		{
			ASCnvLib::Converter.SourceInfo sourceInfo;
			ASCnvLib::Converter.ErrorInfo errorInfo;
			bool isStorage = false;
			ASCnvLib::Converter.ConvertIsMemorySupported(filename, data, ref isStorage, out sourceInfo, out errorInfo);

			// This check comes after the library call, so an Outlook 2007 message counts as a
			// container whatever isStorage says.
			if (MsgExtractor.IsMsgOutlook2007(filename, data)) return true;

			return (isStorage);
		}

		private static string GetExtentionInLowerCase(string filename)
		{
			return Path.GetExtension(filename).ToLowerInvariant();
		}

		public static bool IsPDF(string filename, byte[] data)
		{
			ASCnvLib.Converter.SourceInfo sourceInfo;
			ASCnvLib.Converter.ErrorInfo errorInfo;			
			ASCnvLib.Converter.ConvertIsMemorySupported(data, out sourceInfo, out errorInfo);
			return string.Compare(pdfID, sourceInfo.FormatId, true) == 0;
		}

		public static bool IsTiff(string filename, byte[] data)
		{
			string extention = GetExtentionInLowerCase(filename);
			// The extension must contain .tif, so .tiff also passes, and the data must be longer
			// than two bytes and start with II or MM, the TIFF byte-order marks.
			return extention.IndexOf(tifExtention) > -1 && data != null && data.Length > 2 &&
				((data[0] == 0x49 && data[1] == 0x49) || (data[0] == 0x4D && data[1] == 0x4D));
		}
	}

}

/*
 * Sends PDF or TIFF data to an external OCR server through shared folders. The base Convert writes
 * the input under the job ID; MonitorResult then polls every 100 ms until a result XML for that ID
 * can be read in the output or the error folder, or a time limit passes. On success it reads the
 * text file, takes the page count from the XML and deletes both. On failure it returns the
 * HTML-encoded error XML and deletes the error files. CreateOcrPdfConverter builds one from the
 * global settings, or returns null when OCR is off.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;

namespace Ralrilor.Digest
{
	internal class OCRPDFConverter : PDFConverter
	{
		private readonly string resultXMLExtention = ".result.xml";
		protected string errorFolder;

		public string ErrorFolder { get { return errorFolder; } }

		public override string ConverterName { get { return "ABBYY Recognition Server v 1.0";  } }
		
		public override bool OCR { get { return true; } }

		public OCRPDFConverter(string inputFolder, string outputFolder, string errorFolder, int waitingForStartingInSec, int oldFilesInSec) : base(inputFolder, outputFolder, waitingForStartingInSec, oldFilesInSec)
		{
			this.errorFolder = errorFolder;
		}


		protected override ResultInfo MonitorResult()
		{
			DateTime startTime = DateTime.Now;
			string resultXMLFilePath = System.IO.Path.Combine(outputFolder, ID + resultXMLExtention);
			string errorResultXMLFilePath = System.IO.Path.Combine(errorFolder, ID + resultXMLExtention);

			while (!FileUtilities.CanRead(resultXMLFilePath) && !FileUtilities.CanRead(errorResultXMLFilePath))
			{
				Thread.Sleep(100);
				// A server that has taken the input but gives no result within the work files' lifetime has failed too.
				if ((System.IO.File.Exists(inputPath) && DateTime.Now - startTime > WaitingForStartTime) || DateTime.Now - startTime > AutoDeletingTime)
				{
					try { System.IO.File.Delete(inputPath); }
					catch {}
					// Failures while deleting the input are ignored, and a timeout becomes an
					// error result rather than an exception.
					return new ResultInfo(true, TooBigWaitingStartTimeError);
				}
			}

			// Success is judged by the text output existing; the result XML, if present, is waited
			// on until it can be read and only supplies the page count.
			if (System.IO.File.Exists(outputPath))
			{
				ResultInfo resultInfo = new ResultInfo(false, FileUtilities.ReadStringData(outputPath));
				if (System.IO.File.Exists(resultXMLFilePath))
				{
					while (!FileUtilities.CanRead(resultXMLFilePath))
					{
						Thread.Sleep(100);
					}

					string description = FileUtilities.ReadStringData(resultXMLFilePath);
					resultInfo.SourceInfo.Pages = GetCountPages(description);
					System.IO.File.Delete(resultXMLFilePath); 
				}
				System.IO.File.Delete(outputPath); 
				return resultInfo;                
			}

			// Without the text output, the error-folder XML is read and HTML-encoded to become the
			// error text.
			ResultInfo errorResultInfo = new ResultInfo(true, HttpUtility.HtmlEncode(FileUtilities.ReadStringData(errorResultXMLFilePath)));
			string errorResultPath = System.IO.Path.Combine(errorFolder, ID);
			// A file named by the bare ID also appears in the error folder; it is waited for and
			// deleted together with the XML.
			while (!FileUtilities.CanRead(errorResultPath))
			{
				Thread.Sleep(100);
			}
			System.IO.File.Delete(errorResultPath);
			System.IO.File.Delete(errorResultXMLFilePath);

			return errorResultInfo;
		}

		/// <summary>
		/// Returns N from PageCount = "N", so PageCount="12" gives 12; with no match Int32.Parse
		/// throws on the empty group and -1 is returned.
		/// </summary>
		private int GetCountPages(string description)
		{
			int count = -1;
			try
			{
				const string regularExpression = "PageCount\\s*=\\s*\"\\s*(?<countPages>\\d+)";
				Regex regex = new Regex(regularExpression);
				Match match = regex.Match(description);
				count = Int32.Parse(match.Groups["countPages"].Value);
			}
			catch { }

			return count;
		}

		public static OCRPDFConverter CreateOcrPdfConverter()
		{
			if (Converters.OCREnable)
			{
				return new OCRPDFConverter(Converters.OCRInput, Converters.OCROutput, Converters.OCRError,
					Converters.WaitingForStartTime, Converters.AutoDeletingTime);
			}
			return null;
		}

	}
}

/*
 * Base for PDF converters that work through an external program and files. Each instance fixes its
 * ID, the prefix plus a new GUID, at construction. Every Convert call writes the input to the
 * input folder under that ID and lets the subclass's MonitorResult wait for the outcome, so all
 * calls on one instance use the same input and output paths. Convert fills in the source info and
 * turns exceptions from this work into a TextEntity carrying an error. MonitorOldFiles loops
 * forever, removing prefixed files older than AutoDeletingTime.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;

namespace Ralrilor.Digest
{
	public abstract class PDFConverter : ErrorProcessor
	{
		public static readonly string FormatID = "PDF";

		public readonly string FileMask = "DSS_TMP_";
		/// <summary>
		/// The constructor replaces both defaults with its arguments.
		/// </summary>
		public readonly TimeSpan AutoDeletingTime = new TimeSpan(1,0,0);
		public readonly TimeSpan WaitingForStartTime = new TimeSpan(0,0,15);

		public string OutputExtention { get { return outputExtention; } }
		public string InputFolder { get { return inputFolder; } }
		public string OutputFolder { get { return outputFolder; } }
		public abstract string ConverterName { get; }
		public abstract bool OCR { get; }

		protected readonly string TooBigWaitingStartTimeError = 
			"External converter does not work or overloaded.";

		
		protected string inputFolder;
		protected string outputFolder;
		protected string outputExtention = ".utf8.txt";
		protected readonly string ID = "";
		protected readonly string inputPath;
		protected readonly string outputPath;

		public PDFConverter(string inputFolder, string outputFolder, int waitingForStartingInSec, int oldFilesInSec)
		{
			// Both limits are given in seconds, so 3600 gives one hour.
			AutoDeletingTime = new TimeSpan(0, 0, oldFilesInSec);
			WaitingForStartTime = new TimeSpan(0, 0, waitingForStartingInSec);

			ID = FormID();

			inputPath = Path.Combine(inputFolder, ID);
			// The output name is the ID plus .utf8.txt, so it carries the prefix that the cleanup
			// looks for.
			outputPath = Path.Combine(outputFolder, ID + outputExtention);

			this.inputFolder = inputFolder;
			this.outputFolder = outputFolder;
		}


		private string FormID()
		{
			return FileMask + Guid.NewGuid().ToString();
		}

		public TextEntity Convert(string filename, byte[] data)
		{
			TextEntity textEntity = null;
			try
			{
				FileUtilities.WriteData(data, inputPath);
				
				ResultInfo resultInfo = MonitorResult();
				resultInfo.SourceInfo.Converter = ConverterName;
				resultInfo.SourceInfo.FileName = filename;
				resultInfo.SourceInfo.OCR = OCR;
				resultInfo.SourceInfo.Size = data.Length;
				resultInfo.SourceInfo.TypeID = Converters.PDFID;
				
				// On an error result the text is empty, and the error built from the result text
				// goes into the entity with code 5 and into the log.
				if (!resultInfo.Error)
				{
					textEntity = new TextEntity(resultInfo.SourceInfo, resultInfo.Text);
				}
				else
				{
					textEntity = new TextEntity(resultInfo.SourceInfo, "");
					textEntity.Errors.Add(new LogMessage(5, ErrorAsText(filename, resultInfo.Text)));
					LogStream.AddString(MessageCategory.Error, ErrorAsText(filename, resultInfo.Text));	
				}
			}
			catch(Exception e)
			{
				// Any exception leaves an entity with no text and the exception text as a code 5
				// error.
				textEntity = new TextEntity(FormatID, filename, ConverterName, OCR);
				LogStream.AddString(MessageCategory.Error, e.ToString());
				textEntity.Errors.Add(new LogMessage(5, e.ToString()));
			}

			return textEntity;
		}

		protected abstract ResultInfo MonitorResult();

		/// <summary>
		/// Never returns: every second it sweeps both folders and ignores any failure, so it has to
		/// run on its own thread.
		/// </summary>
		internal void MonitorOldFiles()
		{
			while (true)
			{
				try
				{
					DeleteOldFiles(InputFolder);
					DeleteOldFiles(OutputFolder);
				}
				catch{}
				Thread.Sleep(1000);
			}
		}

		private void DeleteOldFile(string file)
		{
			string fileName = Path.GetFileName(file);
			
			// Only files whose names contain the prefix are touched, and their age is measured
			// from the last write time.
			if (fileName.IndexOf(FileMask) != -1)
			{
				TimeSpan age = DateTime.Now - File.GetLastWriteTime(file);
				if (age > AutoDeletingTime)
				{
                    File.Delete(file);
				}
			}
		}

		private void DeleteOldFiles(string directory)
		{
			string[] files = Directory.GetFiles(directory);
			foreach (string file in files)
			{
				DeleteOldFile(file);
			}
		}

		/// <summary>
		/// Outcome of one external run: an error flag, the text or the error text, and source
		/// details that Convert fills in.
		/// </summary>
		protected class ResultInfo
		{
			public readonly bool Error;
			public readonly string Text;
			public SourceInfo SourceInfo { get { return sourceInfo; } }
			private SourceInfo sourceInfo = new SourceInfo();

			public ResultInfo(bool error, string text)
			{
				Error = error;
				Text = text;
			}
		}
	}
}

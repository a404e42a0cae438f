/*
 * A PDF converter variant that hands documents to an external process through folders and polls
 * for the outcome. MonitorResult waits in 100 ms steps until either the result file at outputPath
 * or an ID-named error file appears, and gives up once AutoDeletingTime has passed. It then waits
 * until the file it found can be opened exclusively, reads it, deletes it, and returns the text as
 * a result or an error.
 */
using System;
using System.IO;
using System.Threading;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Converter of PDF document to text format that waits for the result or error file of an external converter.
    /// </summary>
    internal class VectorPDFConverter : PDFConverter
    {
        /// <summary>
        /// The default folders sit under the machine-wide application data folder, in a "PDF
        /// Converter" subfolder with Input and Output beneath it.
        /// </summary>
        private static string dirpath
            = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"PDF Converter");

        public static string DefaultInputPath = Path.Combine(dirpath, @"Input");

        public static string DefaultOutputPath = Path.Combine(dirpath, @"Output");

        public static string ErrorExtention = ".error";

        public override string ConverterName
        {
            get { return "NP Vector PDF Converter"; }
        }

        public override bool OCR
        {
            get { return false; }
        }

        public VectorPDFConverter(string inputFolder, string outputFolder, int waitingForStartingInSec, int oldFilesInSec)
            : base(inputFolder, outputFolder, waitingForStartingInSec, oldFilesInSec)
        {
        }

        // Waiting for the result or the error file of the external converter.
        protected override ResultInfo MonitorResult()
        {
            DateTime startTime = DateTime.Now;
            // The error file is named after the job ID plus ErrorExtention, so ID "abc" gives
            // "abc.error" in outputFolder.
            string errorPath = Path.Combine(outputFolder, ID + ErrorExtention);

            while (!File.Exists(outputPath) && !File.Exists(errorPath))
            {
                Thread.Sleep(100);
                // No result within the work files' lifetime: the external converter has failed.
                if (DateTime.Now - startTime > AutoDeletingTime)
                    return new ResultInfo(true, TooBigWaitingStartTimeError);
            }

            // If both files exist, the result file is used.
            if (File.Exists(outputPath))
            {
                // The exclusive-open probe succeeds only after the writer has closed the file, so
                // partly written output is not read.
                while (!FileUtilities.CanRead(outputPath))
                {
                    Thread.Sleep(100);
                }
                var result = new ResultInfo(false, FileUtilities.ReadStringData(outputPath));
                // A failed delete is ignored, and the text already read is still returned.
                try
                {
                    File.Delete(outputPath);
                }
                catch (Exception) { }
                return result;
            }

            if (File.Exists(errorPath))
            {
                while (!FileUtilities.CanRead(errorPath))
                {
                    Thread.Sleep(100);
                }
                var error = new ResultInfo(true, FileUtilities.ReadStringData(errorPath));
                try
                {
                    File.Delete(errorPath);
                }
                catch (Exception) { }
                return error;
            }

            // This is reached only if the file found while polling vanished before these checks,
            // and then the caller gets null.
            return null;
        }
    }
}

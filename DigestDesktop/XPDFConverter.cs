/*
 * Converts a PDF file to UTF-8 text by running pdftotext.exe from an XPDF folder beside the
 * executable, with Input and Output work folders under the common application data folder. The
 * constructor resolves the executable path and creates those folders. MonitorResult then runs one
 * conversion, waits for it, deletes the input and returns either the text or an error. Stop shares
 * _activeProcess with MonitorResult, so it can kill a conversion that is still running.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Converter of PDF document to text format using XPDF product.
    /// </summary>
    public class XPDFConverter : PDFConverter
    {
        private static string dirpath
            = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"XPDF Converter");

        public static string DefaultInputPath = Path.Combine(dirpath, @"Input");

        public static string DefaultOutputPath = Path.Combine(dirpath, @"Output");

        /// <summary>
        /// The input and output paths are each quoted so that a path with spaces stays one
        /// argument.
        /// </summary>
        private static readonly string _commandLine = "-enc UTF-8 \"{0}\" \"{1}\"";
        private static string _exeDir = null;
        private static string _xpdfExeFile = null;

        private Process _activeProcess;

        public override string ConverterName
        {
            get { return "XPDF Converter"; }
        }

        public override bool OCR
        {
            get { return false; }
        }

        public static void SetExeDir(string exeDir) {
            _exeDir = exeDir;
        }

        public XPDFConverter(int waitingForStartingInSec, int oldFilesInSec)
           : base(DefaultInputPath, DefaultOutputPath, waitingForStartingInSec, oldFilesInSec)
        {
            // A directory given to SetExeDir before the first construction is kept; otherwise the
            // entry assembly's folder is used and stays for later instances.
            if (_exeDir == null)
            {
                _exeDir = Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().CodeBase).LocalPath);
            }
            // This field is static, so each construction rewrites the shared path for every
            // instance.
            _xpdfExeFile = Path.Combine(Path.Combine(_exeDir, "XPDF"), "pdftotext.exe");
            CreateFolders();
        }

        private void CreateFolders()
        {
            TryCreateFolder(dirpath);
            TryCreateFolder(DefaultInputPath);
            TryCreateFolder(DefaultOutputPath);
        }

        private static void TryCreateFolder(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        // Monitoring The execution of the external program.
        protected override ResultInfo MonitorResult()
        {
            // A conversion this instance left running is killed before a new one starts.
            KillIfActive();

            string commandLine = string.Format(_commandLine, inputPath, outputPath);

            var info = new ProcessStartInfo();
            info.WindowStyle = ProcessWindowStyle.Hidden;
            info.FileName = _xpdfExeFile;
            info.Arguments = commandLine;
            _activeProcess?.Dispose();
            _activeProcess = Process.Start(info);
            // This call blocks until pdftotext ends, and Stop kills the process to release it.
            _activeProcess.WaitForExit();

            // The input is deleted whatever the exit code.
            TryDeleteFile(inputPath); // Source file deleting.
            if (_activeProcess.ExitCode == 0)
            {
                var result = new ResultInfo(false, FileUtilities.ReadStringData(outputPath));
                TryDeleteFile(outputPath); // Result file deleting.
                return result;
            }
            else
            {
                var error = XPDFErrorCodes.GetError(_activeProcess.ExitCode);
                // An exit code with no entry in XPDFErrorCodes is reported by number: exit code 99
                // gives "Error code = 99 Unknown error."
                if (error == null)
                {
                    return new ResultInfo(true, "Error code = " + _activeProcess.ExitCode + " Unknown error.");
                }
                return new ResultInfo(true, error.Text);
            }
        }

        /// <summary>
        /// TryDeleteFile
        /// </summary>
        /// <param name="filepath">filepath</param>
        private static void TryDeleteFile(string filepath)
        {
            try
            {
                File.Delete(filepath);
            }
            catch { }
        }

        public override void Stop()
        {
            base.Stop();
            if (_activeProcess != null)
            {
                KillIfActive();
            }
        }

        private void KillIfActive()
        {
            if (_activeProcess != null && !_activeProcess.HasExited)
            {
                // The process can exit between the HasExited check and Kill, so a failing Kill is
                // ignored.
                try
                {
                    _activeProcess.Kill();
                }
                catch { }
            }
        }
    }
}

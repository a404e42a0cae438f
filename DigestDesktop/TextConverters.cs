using System;
using System.IO;
using System.Xml.Serialization;

using Ralrilor.Converters;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Converters is a interface to all converters from or in PDF format (e.g. ORC converter).
    /// </summary>
    public static class Converters
    {
        #region Constants
        /// <summary>
        /// Name of the mail body entity.
        /// </summary>
        public static readonly string MailBodyMacros = ":BODY:";

        /// <summary>
        /// Common mask ID for all PDF texts.
        /// </summary>        
        public static readonly string PDFID = "PDF";

        #endregion

        #region Options

        private static bool pdfEnable = false;
        /// <summary>
        /// Enable serching integrated PDF texts.
        /// </summary>
        public static bool PDFEnable
        {
            get { return pdfEnable; }
            set { pdfEnable = value; }
        }

        private static bool ocrEnable = false;
        /// <summary>
        /// Enable search result from OCR server using mask with PDF*.
        /// </summary>
        public static bool OCREnable
        {
            get { return ocrEnable; }
            set { ocrEnable = value; }
        }

        private static string _OCRInput;
        /// <summary>
        /// Temprorary folder location for pre-ORC processing.
        /// </summary>
        public static string OCRInput
        {
            get { return _OCRInput; }
            set { _OCRInput = value; }
        }

        private static string _OCROutput;

        /// <summary>
        /// Temprorary folder location for post-ORC processing.
        /// </summary>
        public static string OCROutput
        {
            get { return _OCROutput; }
            set { _OCROutput = value; }
        }

        private static string _OCRErorr;

        /// <summary>
        /// Temprorary folder location for ORC errors.
        /// </summary>
        public static string OCRError
        {
            get { return _OCRErorr; }
            set { _OCRErorr = value; }
        }

        private static int autoDeletingTime;
        /// <summary>
        /// Time for auto deleting from Input/Error work files that more old then time.
        /// </summary>
        public static int AutoDeletingTime
        {
            get { return autoDeletingTime; }
            set { autoDeletingTime = value; }
        }

        private static int waitingForStartTime;
        /// <summary>
        /// Time for waiting for PDF ORC service is started at service boot.
        /// </summary>
        public static int WaitingForStartTime
        {
            get { return waitingForStartTime; }
            set { waitingForStartTime = value; }
        }


        #endregion

        /// <summary>
        /// Init PDF converter with setting.
        /// </summary>
        /// <param name="settings">PDF convertation options.</param>
        public static void InitPDFSettings(TextConverterSettings settings)
        {
            PDFEnable = settings.PDFEnable;
            OCREnable = settings.OCREnable;
            OCRInput = settings.InputFolderOCR;
            OCROutput = settings.OutputFolderOCR;
            OCRError = settings.ErrorFolderOCR;
            AutoDeletingTime = settings.AutoDeletingTime;
            WaitingForStartTime = settings.WaitingForStartTime;
        }
    }

    /// <summary>
    /// TextConverterSettings floder settings for ORC conversion (etc.).
    /// </summary>
    [XmlRoot("TextConverterSettings")]
    [Serializable]
    public class TextConverterSettings : BaseSerializator
    {
        private static string optionsFilePath;
        public static string OptionsFilePath
        {
            get { 
                if (optionsFilePath == null)
                    optionsFilePath = Path.Combine(LanroRaServicesAppDir, @"Converters.settings");
                return optionsFilePath; 
            }
        }

        public TextConverterSettings() { }

        /// <summary>
        /// PDF convertation options initialization.
        /// </summary>
        /// <param name="ocrEnable">Enable ORC. Default value is false.</param>
        /// <param name="inputOCR">Temporary input folder of ORC converter.</param>
        /// <param name="outputOCR">Temporary output folder of ORC converter.</param>
        /// <param name="errorOCR">Temporary error folder of ORC converter.</param>
        public TextConverterSettings(bool ocrEnable, string inputOCR, string outputOCR, string errorOCR)
        {
            this.ocrEnable = ocrEnable;
            inputFolderOCR = inputOCR;
            outputFolderOCR = outputOCR;
            errorFolderOCR = errorOCR;
        }

        private bool pdfEnable = true;

        private bool ocrEnable;
        public bool OCREnable 
        {
            set { ocrEnable = value; }
            get { return ocrEnable; }
        }

        public bool PDFEnable
        {
            get { return pdfEnable; }
            set { pdfEnable = value; }
        }

        protected string inputFolderOCR;
        public string InputFolderOCR
        {
            get { return inputFolderOCR; }
            set { inputFolderOCR = value; }
        }
        
        protected string outputFolderOCR;
        public string OutputFolderOCR
        {
            get { return outputFolderOCR; }
            set { outputFolderOCR = value; }
        }

        protected string errorFolderOCR;
        public string ErrorFolderOCR
        {
            get { return errorFolderOCR; }
            set { errorFolderOCR = value; }
        }

        protected int autoDeletingTime = 3600;
        public int AutoDeletingTime
        {
            get { return autoDeletingTime; }
            set { autoDeletingTime = value; }
        }

        protected int waitingForStartTime = 15;
        public int WaitingForStartTime
        {
            get { return waitingForStartTime; }
            set { waitingForStartTime = value; }
        }


    }
}

/*
 * Pairs each ErrorCodes value with a message in the Errors list, and GetError looks a code up.
 */
using System.Collections.Generic;

namespace Ralrilor.Digest
{
    static class XPDFErrorCodes
    {
        public enum ErrorCodes
        {
            NoError = 0,
            OpeningPdfError = 1,
            OpeningOutputFileError = 2,
            PdfPermissionsError = 3,
            OtherError = 99
        }

        public static List<LogMessage> Errors = new List<LogMessage>();
        /// <summary>
        /// Static field initializers run before this body, so the message strings declared further
        /// down are already set when they are added.
        /// </summary>
        static XPDFErrorCodes()
        {
            Errors.Add(new LogMessage((int)ErrorCodes.NoError, NoErrorMessage));
            Errors.Add(new LogMessage((int)ErrorCodes.OpeningPdfError, OpeningPdfErrorMessage));
            Errors.Add(new LogMessage((int)ErrorCodes.OpeningOutputFileError, OpeningOutputFileErrorMessage));
            Errors.Add(new LogMessage((int)ErrorCodes.PdfPermissionsError, PdfPermissionsErrorMessage));
            Errors.Add(new LogMessage((int)ErrorCodes.OtherError, OtherErrorMessage));
        }
        /// <summary>
        /// A linear search that returns the first entry with the code, or null for a code not
        /// listed, such as 4.
        /// </summary>
        public static LogMessage GetError(int code)
        {
            foreach (LogMessage item in Errors)
            {
                if (item.Code == code)
                {
                    return item;
                }
            }

            return null;
        }

        public static string NoErrorMessage = "No error.";        
        public static string OpeningPdfErrorMessage = "Error opening a PDF file.";
        public static string OpeningOutputFileErrorMessage = "Error opening an output file.";
        public static string PdfPermissionsErrorMessage = "Error related to PDF permissions.";
        public static string OtherErrorMessage = "Other error.";
    }
}

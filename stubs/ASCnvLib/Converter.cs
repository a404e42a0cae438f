// Stand-in for Evmenex.ASCnvLib, the maker's converter library (not public): plain real conversion of documents
// to text (text files, HTML, RTF, OOXML/ODF, Outlook .msg body) and a walk over ZIP archives, written from its
// callers in 004 (Formats, FormatConverter, StorageExtractor, MsgExtractor).
using System;
using System.IO;
using System.IO.Compression;
using System.Text.RegularExpressions;
using Evmenex.ASCnvLib.ASCnvLibDll;

namespace Evmenex.ASCnvLib
{
    public static class Converter
    {
        private const int MaxNesting = 16;

        /// <summary>The detected format of a document or item.</summary>
        public class SourceInfo
        {
            internal SourceInfo(string formatId, bool isTextDocument, bool isMailMessage)
            {
                FormatId = formatId;
                IsTextDocument = isTextDocument;
                IsMailMessage = isMailMessage;
            }

            /// <summary>TXT, HTML, RTF, DOCX, XLSX, PPTX, ODT, ODS, ODP, MSG, DOC, XLS, PPT, OLE, PDF, TIFF, PNG,
            /// JPEG, GIF, BMP, ZIP or UNKNOWN.</summary>
            public string FormatId { get; private set; }

            public bool IsTextDocument { get; private set; }

            public bool IsMailMessage { get; private set; }
        }

        /// <summary>Why something could not be converted: Code 1 unknown format, 2 damaged data,
        /// 3 format not converted by this library, 4 nesting too deep.</summary>
        public class ErrorInfo
        {
            internal ErrorInfo(int code, string message)
            {
                Code = code;
                Message = message;
            }

            public int Code { get; private set; }

            public string Message { get; private set; }
        }

        /// <summary>Detects the format; isStorage tells whether it is a container (ZIP archive or Outlook .msg).
        /// Returns false with errorInfo set when the data can be neither converted nor extracted.</summary>
        public static bool ConvertIsMemorySupported(string fileName, byte[] data, ref bool isStorage,
            out SourceInfo sourceInfo, out ErrorInfo errorInfo)
        {
            Detected detected = DocumentReader.Detect(fileName, data, true);
            sourceInfo = detected.Info;
            errorInfo = detected.Error;
            isStorage = detected.IsContainer || detected.Info.IsMailMessage;
            return errorInfo == null;
        }

        /// <summary>Detects the format by content only.</summary>
        public static bool ConvertIsMemorySupported(byte[] data, out SourceInfo sourceInfo, out ErrorInfo errorInfo)
        {
            bool isStorage = false;
            return ConvertIsMemorySupported(null, data, ref isStorage, out sourceInfo, out errorInfo);
        }

        /// <summary>Converts one document (detected by content) to text; the text ends with CRLF.</summary>
        public static bool ConvertMemoryToMemory(byte[] data, out string text, out SourceInfo sourceInfo, out ErrorInfo errorInfo)
        {
            Detected detected = DocumentReader.Detect(null, data, true);
            sourceInfo = detected.Info;
            string converted = null;
            errorInfo = detected.IsContainer
                ? new ErrorInfo(DocumentReader.NotConverted, "A container has no text of its own; its items are converted one by one.")
                : DocumentReader.Convert(detected, data, out converted);
            text = errorInfo == null ? converted : null;
            return errorInfo == null;
        }

        /// <summary>
        /// A container (ZIP) is walked: for each item BeforeExtract, then Extracted with its bytes and format (and an
        /// error for unknown or damaged items), then per the answer: skipped, walked into (containers) or converted
        /// (documents; Converted gets the text or the error). A plain document is converted and handed to Converted
        /// once with itemName null. When the data itself can't be converted or opened, errorInfo is set and no callback
        /// is called. Options: "ProcessOpenXmlAsDocuments = 0" walks OOXML/ODF files as ZIP containers.
        /// </summary>
        public static bool ConvertFilesInMemoryContainer(string fileName, byte[] data, string options,
            BeforeExtractCb onBeforeExtract, ExtractedCb onExtracted, ConvertedCb onConverted,
            out SourceInfo sourceInfo, out ErrorInfo errorInfo, object context)
        {
            Match option = Regex.Match(options ?? "", @"ProcessOpenXmlAsDocuments\s*=\s*(\d+)", RegexOptions.IgnoreCase);
            bool openXmlAsDocuments = !option.Success || option.Groups[1].Value.Trim('0').Length > 0;

            Detected detected = DocumentReader.Detect(fileName, data, openXmlAsDocuments);
            sourceInfo = detected.Info;
            if (detected.IsContainer)
            {
                errorInfo = null;
                new Walk(onBeforeExtract, onExtracted, onConverted, context, openXmlAsDocuments).Container(data, "", 0);
                return true;
            }

            string text;
            errorInfo = DocumentReader.Convert(detected, data, out text);
            if (errorInfo != null)
            {
                return false;
            }
            if (onConverted != null)
            {
                onConverted(null, new ItemInfo(data.Length), new FileData(text.ToCharArray(), null), sourceInfo, null, context);
            }
            return true;
        }

        private sealed class Walk
        {
            private readonly BeforeExtractCb before;
            private readonly ExtractedCb extracted;
            private readonly ConvertedCb converted;
            private readonly object context;
            private readonly bool openXmlAsDocuments;

            public Walk(BeforeExtractCb before, ExtractedCb extracted, ConvertedCb converted, object context, bool openXmlAsDocuments)
            {
                this.before = before;
                this.extracted = extracted;
                this.converted = converted;
                this.context = context;
                this.openXmlAsDocuments = openXmlAsDocuments;
            }

            public void Container(byte[] data, string prefix, int depth)
            {
                using (var zip = new ZipArchive(new MemoryStream(data, false), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        if (entry.Name.Length == 0)
                        {
                            continue; // a folder
                        }
                        Item(entry, prefix + entry.FullName.Replace('/', '\\'), depth);
                    }
                }
            }

            private void Item(ZipArchiveEntry entry, string itemName, int depth)
            {
                var itemInfo = new ItemInfo(entry.Length);
                string outFileName = itemName;
                if (before != null && before(itemName, itemInfo, ref outFileName, context) == ExtractActions.ACTION_SKIP)
                {
                    return;
                }

                byte[] raw = null;
                Detected detected;
                ErrorInfo error;
                try
                {
                    using (Stream input = entry.Open())
                    using (var copy = new MemoryStream())
                    {
                        input.CopyTo(copy);
                        raw = copy.ToArray();
                    }
                    detected = DocumentReader.Detect(itemName, raw, openXmlAsDocuments);
                    error = detected.Error != null && detected.Error.Code != DocumentReader.NotConverted ? detected.Error : null;
                }
                catch (Exception e)
                {
                    detected = DocumentReader.Unreadable("The item can't be extracted: " + e.Message);
                    error = detected.Error;
                }

                ProcessActions action = extracted == null ? ProcessActions.ACTION_CONVERT
                    : extracted(itemName, itemInfo, detected.Kind, raw == null ? null : new FileData(null, raw),
                        detected.Info, error, ref outFileName, context);
                if (error != null || action == ProcessActions.ACTION_SKIP)
                {
                    return;
                }

                if (detected.IsContainer && depth < MaxNesting)
                {
                    Container(raw, itemName + "\\", depth + 1);
                    return;
                }

                string text = null;
                error = detected.IsContainer
                    ? new ErrorInfo(DocumentReader.TooDeep, "Containers are nested too deep.")
                    : DocumentReader.Convert(detected, raw, out text);
                if (converted != null)
                {
                    converted(itemName, itemInfo, error == null ? new FileData(text.ToCharArray(), null) : null,
                        detected.Info, error, context);
                }
            }
        }
    }
}

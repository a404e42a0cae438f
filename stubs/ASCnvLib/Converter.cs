// Stand-in for Evmenex.ASCnvLib, the maker's converter library (not public), written from its callers in 004
// (Formats, FormatConverter, StorageExtractor, MsgExtractor): format detection by content (PDF, TIFF, OLE compound
// file/MSG, ZIP, text), text files in UTF-8, UTF-16 (with a BOM, or without one as MsgExtractor hands on a message
// body) and the ANSI code page, HTML with its tags stripped, and ZIP containers walked through the callbacks.
// Office documents hand on to NuGet packages: Word .docx and PowerPoint .pptx to DocumentFormat.OpenXml, Excel .xlsx
// and .xls to NPOI, RTF to RtfPipe (its HTML then stripped); OpenDocument text comes from its content.xml.
// Anything else ends in an ErrorInfo: Code 1 unknown format, 2 damaged data, 3 not converted by this library.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using Evmenex.ASCnvLib.ASCnvLibDll;
using NPOI.HSSF.Extractor;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.Extractor;
using NPOI.XSSF.UserModel;
using OpenMcdf;
using RtfPipe;

namespace Evmenex.ASCnvLib
{
    public static class Converter
    {
        private const int Unknown = 1, Damaged = 2, NotConverted = 3;

        // Mono reports UTF-8 as Encoding.Default; the ANSI code page is then Windows-1252.
        private static readonly Encoding Ansi = Encoding.Default.CodePage == 65001 ? Encoding.GetEncoding(1252) : Encoding.Default;
        private static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);

        /// <summary>The detected format: PDF, TIFF, MSG, OLE, ZIP, OFFICE (an OpenXML/ODF package), RTF, HTML, TXT or UNKNOWN.</summary>
        public class SourceInfo
        {
            public string FormatId { get; internal set; }

            public bool IsTextDocument { get; internal set; }

            public bool IsMailMessage { get; internal set; }

            internal DataKinds Kind;
            internal string Text;
            internal ErrorInfo Error;
            // A document's text is read only when it is converted; Part names its text part in a package.
            internal Func<string> Read;
            internal string Part;
        }

        public class ErrorInfo
        {
            public ErrorInfo(int code, string message)
            {
                Code = code;
                Message = message;
            }

            public int Code { get; private set; }

            public string Message { get; private set; }
        }

        /// <summary>Detects the format; isStorage tells whether it is a ZIP container.</summary>
        public static bool ConvertIsMemorySupported(string fileName, byte[] data, ref bool isStorage,
            out SourceInfo sourceInfo, out ErrorInfo errorInfo)
        {
            sourceInfo = Detect(fileName, data);
            errorInfo = sourceInfo.Error;
            isStorage = sourceInfo.Kind == DataKinds.DATA_CONTAINER;
            return errorInfo == null;
        }

        public static bool ConvertIsMemorySupported(byte[] data, out SourceInfo sourceInfo, out ErrorInfo errorInfo)
        {
            bool isStorage = false;
            return ConvertIsMemorySupported(null, data, ref isStorage, out sourceInfo, out errorInfo);
        }

        /// <summary>Converts a document to text with CRLF line ends, ending with CRLF.</summary>
        public static bool ConvertMemoryToMemory(byte[] data, out string text, out SourceInfo sourceInfo, out ErrorInfo errorInfo)
        {
            sourceInfo = Detect(null, data);
            errorInfo = ToText(sourceInfo, out text);
            return errorInfo == null;
        }

        /// <summary>
        /// A ZIP container is walked: for each item BeforeExtract, then Extracted with its bytes, format and detection
        /// error, then as Extracted answers: skipped, walked into (ACTION_EXTRACT on a container) or converted, the text
        /// or the error going to Converted. A document is converted and handed to Converted with itemName null; when it
        /// can't be, errorInfo is set and no callback is called. OpenXML/ODF packages count as documents (the callers'
        /// option "ProcessOpenXmlAsDocuments = 1"): a Word, PowerPoint or OpenDocument text comes named as its part
        /// (\WordML.xml, \PresentationML.xml, \OpenDocument.xml) after the package's name.
        /// </summary>
        public static bool ConvertFilesInMemoryContainer(string fileName, byte[] data, string options,
            BeforeExtractCb onBeforeExtract, ExtractedCb onExtracted, ConvertedCb onConverted,
            out SourceInfo sourceInfo, out ErrorInfo errorInfo, object context)
        {
            sourceInfo = Detect(fileName, data);
            if (sourceInfo.Kind == DataKinds.DATA_CONTAINER)
            {
                try
                {
                    Walk(data, "", onBeforeExtract, onExtracted, onConverted, context);
                    errorInfo = null;
                }
                catch (InvalidDataException e)
                {
                    errorInfo = new ErrorInfo(Damaged, "Damaged ZIP archive: " + e.Message);
                }
                return errorInfo == null;
            }
            string text;
            errorInfo = ToText(sourceInfo, out text);
            if (errorInfo == null)
            {
                onConverted(sourceInfo.Part == null ? null : fileName + sourceInfo.Part, new ItemInfo(data.Length),
                    new FileData(text.ToCharArray(), null), sourceInfo, null, context);
            }
            return errorInfo == null;
        }

        private static void Walk(byte[] data, string prefix, BeforeExtractCb onBeforeExtract, ExtractedCb onExtracted,
            ConvertedCb onConverted, object context)
        {
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
            {
                foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.Name.Length > 0))
                {
                    string name = prefix + entry.FullName.Replace('/', '\\');
                    string outFileName = name;
                    ItemInfo itemInfo = new ItemInfo(entry.Length);
                    if (onBeforeExtract(name, itemInfo, ref outFileName, context) == ExtractActions.ACTION_SKIP)
                    {
                        continue;
                    }
                    MemoryStream raw = new MemoryStream();
                    using (Stream stream = entry.Open())
                    {
                        stream.CopyTo(raw);
                    }
                    byte[] bytes = raw.ToArray();
                    SourceInfo info = Detect(name, bytes);
                    ProcessActions action = onExtracted(name, itemInfo, info.Kind, new FileData(null, bytes), info, info.Error,
                        ref outFileName, context);
                    if (info.Error != null || action == ProcessActions.ACTION_SKIP)
                    {
                        continue;
                    }
                    if (info.Kind == DataKinds.DATA_CONTAINER && action == ProcessActions.ACTION_EXTRACT)
                    {
                        Walk(bytes, name + "\\", onBeforeExtract, onExtracted, onConverted, context);
                        continue;
                    }
                    string text;
                    ErrorInfo error = ToText(info, out text);
                    onConverted(name + info.Part, itemInfo, error == null ? new FileData(text.ToCharArray(), null) : null, info, error, context);
                }
            }
        }

        private static SourceInfo Detect(string name, byte[] data)
        {
            if (StartsWith(data, "%PDF"))
            {
                return Format("PDF", DataKinds.DATA_DOCUMENT);
            }
            if (StartsWith(data, "II*\0") || StartsWith(data, "MM\0*"))
            {
                return Format("TIFF", DataKinds.DATA_IMAGE);
            }
            if (StartsWith(data, "\xD0\xCF\x11\xE0\xA1\xB1\x1A\xE1"))
            {
                return Compound(data);
            }
            if (StartsWith(data, "PK\x03\x04") || StartsWith(data, "PK\x05\x06"))
            {
                return Zip(data);
            }
            if (StartsWith(data, "{\\rtf"))
            {
                return Document("RTF", () => StripTags(Rtf.ToHtml(new MemoryStream(data))));
            }
            return Text(name, data);
        }

        private static SourceInfo Compound(byte[] data)
        {
            try
            {
                using (RootStorage root = RootStorage.Open(new MemoryStream(data), StorageModeFlags.None))
                {
                    bool mail = root.ContainsEntry("__substg1.0_001A001E") || root.ContainsEntry("__substg1.0_001A001F");
                    SourceInfo info = Document(mail ? "MSG" : "OLE", root.ContainsEntry("Workbook")
                        ? () => new ExcelExtractor(new HSSFWorkbook(new MemoryStream(data))).Text : (Func<string>)null);
                    info.IsTextDocument = !mail;
                    info.IsMailMessage = mail;
                    return info;
                }
            }
            catch (Exception e)
            {
                return Failed("OLE", Damaged, "Damaged compound file: " + e.Message);
            }
        }

        private static SourceInfo Zip(byte[] data)
        {
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
                {
                    bool package = zip.GetEntry("[Content_Types].xml") != null || zip.GetEntry("mimetype") != null;
                    Func<string, bool> has = path => zip.Entries.Any(e => e.FullName.StartsWith(path));
                    if (!package)
                    {
                        return Format("ZIP", DataKinds.DATA_CONTAINER);
                    }
                    if (has("content.xml"))
                    {
                        return Document("OFFICE", () => OpenDocumentText(data), @"\OpenDocument.xml");
                    }
                    if (has("word/"))
                    {
                        return Document("OFFICE", () => WordText(data), @"\WordML.xml");
                    }
                    if (has("ppt/"))
                    {
                        return Document("OFFICE", () => SlidesText(data), @"\PresentationML.xml");
                    }
                    return Document("OFFICE", has("xl/")
                        ? () => new XSSFExcelExtractor(new XSSFWorkbook(new MemoryStream(data))).Text : (Func<string>)null);
                }
            }
            catch (InvalidDataException e)
            {
                return Failed("ZIP", Damaged, "Damaged ZIP archive: " + e.Message);
            }
        }

        private static string WordText(byte[] data)
        {
            using (WordprocessingDocument word = WordprocessingDocument.Open(new MemoryStream(data), false))
            {
                return Lines(word.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>());
            }
        }

        private static string SlidesText(byte[] data)
        {
            using (PresentationDocument slides = PresentationDocument.Open(new MemoryStream(data), false))
            {
                PresentationPart part = slides.PresentationPart;
                return Lines(part.Presentation.SlideIdList.Elements<SlideId>().SelectMany(id =>
                    ((SlidePart)part.GetPartById(id.RelationshipId)).Slide.Descendants<DocumentFormat.OpenXml.Drawing.Paragraph>()));
            }
        }

        private static string Lines(IEnumerable<OpenXmlElement> paragraphs)
        {
            return string.Join("\n", paragraphs.Select(p => p.InnerText));
        }

        private static string OpenDocumentText(byte[] data)
        {
            XNamespace text = "urn:oasis:names:tc:opendocument:xmlns:text:1.0";
            using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
            using (Stream content = zip.GetEntry("content.xml").Open())
            {
                return string.Join("\n", XDocument.Load(content).Descendants()
                    .Where(e => e.Name == text + "p" || e.Name == text + "h").Select(e => e.Value));
            }
        }

        private static SourceInfo Text(string name, byte[] data)
        {
            string text;
            if (StartsWith(data, "\xEF\xBB\xBF") || StartsWith(data, "\xFF\xFE") || StartsWith(data, "\xFE\xFF"))
            {
                text = new StreamReader(new MemoryStream(data), true).ReadToEnd();
            }
            else if (Array.IndexOf(data, (byte)0) >= 0)
            {
                text = Encoding.Unicode.GetString(data);
            }
            else
            {
                try
                {
                    text = StrictUtf8.GetString(data);
                }
                catch (DecoderFallbackException)
                {
                    text = Ansi.GetString(data);
                }
            }
            if (text.Any(c => c < ' ' && !char.IsWhiteSpace(c)))
            {
                return Failed("UNKNOWN", Unknown, "Unknown or unsupported format.");
            }
            bool html = Regex.IsMatch(text, @"^\s*<(!doctype\s+html|html|head|body)\b", RegexOptions.IgnoreCase)
                || Regex.IsMatch(name ?? "", @"\.html?$", RegexOptions.IgnoreCase);
            SourceInfo info = Format(html ? "HTML" : "TXT", DataKinds.DATA_DOCUMENT);
            info.Text = html ? StripTags(text) : text;
            return info;
        }

        private static string StripTags(string html)
        {
            const RegexOptions options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            string text = Regex.Replace(html, @"<!--.*?-->|<(script|style)\b.*?</\1\s*>", "", options);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<(br|/?(p|div|h\d|li|tr|td|th|table|title))\b[^>]*>", "\n", options);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return Regex.Replace(text, @"\s*\n\s*", "\n").Trim();
        }

        private static ErrorInfo ToText(SourceInfo info, out string text)
        {
            text = null;
            try
            {
                text = info.Text ?? info.Read?.Invoke();
            }
            catch (Exception e)
            {
                return new ErrorInfo(Damaged, "Damaged " + info.FormatId + " document: " + e.Message);
            }
            text = text == null ? null : Regex.Replace(text, @"\r\n|\r|\n", "\r\n");
            if (text != null && !text.EndsWith("\r\n"))
            {
                text += "\r\n";
            }
            return info.Error ?? (text == null ? new ErrorInfo(NotConverted, info.FormatId + " is not converted to text here.") : null);
        }

        private static SourceInfo Format(string formatId, DataKinds kind)
        {
            return new SourceInfo { FormatId = formatId, Kind = kind, IsTextDocument = kind == DataKinds.DATA_DOCUMENT };
        }

        private static SourceInfo Document(string formatId, Func<string> read, string part = null)
        {
            SourceInfo info = Format(formatId, DataKinds.DATA_DOCUMENT);
            info.Read = read;
            info.Part = part;
            return info;
        }

        private static SourceInfo Failed(string formatId, int code, string message)
        {
            return new SourceInfo { FormatId = formatId, Kind = DataKinds.DATA_UNKNOWN, Error = new ErrorInfo(code, message) };
        }

        private static bool StartsWith(byte[] data, string signature)
        {
            return data.Length >= signature.Length && signature.Select((c, i) => data[i] == c).All(same => same);
        }
    }
}

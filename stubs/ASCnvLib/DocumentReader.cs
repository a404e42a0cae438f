// Stand-in for Evmenex.ASCnvLib, the maker's converter library (not public): format detection by content and the
// plain text extraction behind Converter (text files, HTML, RTF, DOCX/XLSX/PPTX, ODT/ODS/ODP, Outlook .msg body).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Evmenex.ASCnvLib.ASCnvLibDll;
using OpenMcdf;

namespace Evmenex.ASCnvLib
{
    internal sealed class Detected
    {
        public Converter.SourceInfo Info;
        public DataKinds Kind;
        public bool IsContainer;
        public Converter.ErrorInfo Error;
        public string Text;
    }

    internal static class DocumentReader
    {
        public const int Unknown = 1, Damaged = 2, NotConverted = 3, TooDeep = 4;

        // The ANSI code page; Mono on Linux reports UTF-8 as Encoding.Default, which can't be the fallback for non-UTF-8 text.
        private static readonly Encoding Ansi = Encoding.Default.CodePage == 65001 ? Encoding.GetEncoding(1252) : Encoding.Default;
        private static readonly Encoding StrictUtf8 = new UTF8Encoding(false, true);
        private static readonly string[] HtmlExtensions = { ".htm", ".html", ".xhtml", ".shtml" };
        private static readonly HashSet<string> RtfSkipped = new HashSet<string>
        {
            "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "headerl", "headerr", "headerf", "footer",
            "footerl", "footerr", "footerf", "objdata", "objclass", "fldinst", "themedata", "colorschememapping",
            "datastore", "latentstyles", "listtable", "listoverridetable", "rsidtbl", "generator", "xmlnstbl",
            "filetbl", "revtbl", "pgdsctbl", "private", "userprops", "docvar", "nonshppict", "bkmkstart", "bkmkend"
        };

        private static readonly Dictionary<string, string> RtfWords = new Dictionary<string, string>
        {
            { "par", "\n" }, { "line", "\n" }, { "sect", "\n" }, { "page", "\n" }, { "row", "\n" }, { "tab", "\t" },
            { "cell", "\t" }, { "emdash", "\u2014" }, { "endash", "\u2013" }, { "bullet", "\u2022" }, { "lquote", "\u2018" },
            { "rquote", "\u2019" }, { "ldblquote", "\u201C" }, { "rdblquote", "\u201D" }
        };

        public static Detected Detect(string name, byte[] d, bool openXmlAsDocuments)
        {
            if (d == null)
            {
                return Unreadable("No data.");
            }
            if (StartsWith(d, 0x25, 0x50, 0x44, 0x46)) // %PDF
            {
                return Make("PDF", DataKinds.DATA_DOCUMENT, true, false, NotConverted,
                    "PDF documents are converted by the PDF converters (xpdf, OCR), not by this library.");
            }
            string image = StartsWith(d, 0x49, 0x49, 0x2A, 0x00) || StartsWith(d, 0x4D, 0x4D, 0x00, 0x2A) ? "TIFF"
                : StartsWith(d, 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A) ? "PNG"
                : StartsWith(d, 0xFF, 0xD8, 0xFF) ? "JPEG"
                : StartsWith(d, 0x47, 0x49, 0x46, 0x38) ? "GIF"
                : StartsWith(d, 0x42, 0x4D) && d.Length > 26 && d[6] == 0 && d[7] == 0 && d[8] == 0 && d[9] == 0 ? "BMP"
                : null;
            if (image != null)
            {
                return Make(image, DataKinds.DATA_IMAGE, false, false, NotConverted, "An image has no text layer; it needs OCR.");
            }
            if (StartsWith(d, 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1))
            {
                return DetectCompound(d);
            }
            if (StartsWith(d, 0x50, 0x4B, 0x03, 0x04) || StartsWith(d, 0x50, 0x4B, 0x05, 0x06))
            {
                return DetectZip(d, openXmlAsDocuments);
            }
            if (StartsWith(d, 0x7B, 0x5C, 0x72, 0x74, 0x66)) // {\rtf
            {
                return Make("RTF", DataKinds.DATA_DOCUMENT, true, false, 0, null);
            }

            string text = DecodeText(d);
            if (text == null)
            {
                return Make("UNKNOWN", DataKinds.DATA_UNKNOWN, false, false, Unknown, "Unknown or unsupported (binary) format.");
            }
            string extension = Extension(name);
            bool html = HtmlExtensions.Contains(extension) || Regex.IsMatch(text.Length > 4096 ? text.Substring(0, 4096) : text,
                @"^\s*(<[!?][^>]*>\s*)*<(html|head|body)\b", RegexOptions.IgnoreCase);
            Detected result = Make(html ? "HTML" : "TXT",
                extension == ".csv" || extension == ".tsv" ? DataKinds.DATA_TABLE : DataKinds.DATA_DOCUMENT, true, false, 0, null);
            result.Text = text;
            return result;
        }

        public static Detected Unreadable(string message)
        {
            return Make("UNKNOWN", DataKinds.DATA_UNKNOWN, false, false, Damaged, message);
        }

        /// <summary>Converts a detected document to text with CRLF line ends (ending with CRLF), or gives the error.</summary>
        public static Converter.ErrorInfo Convert(Detected detected, byte[] d, out string text)
        {
            text = null;
            if (detected.Error != null)
            {
                return detected.Error;
            }
            string raw;
            try
            {
                switch (detected.Info.FormatId)
                {
                    case "TXT":
                        raw = detected.Text;
                        break;
                    case "HTML":
                        raw = HtmlToText(detected.Text);
                        break;
                    case "RTF":
                        raw = RtfToText(d);
                        break;
                    case "MSG":
                        raw = MsgText(d);
                        break;
                    case "ZIP":
                        return new Converter.ErrorInfo(NotConverted, "A container has no text of its own.");
                    default:
                        raw = OfficeText(d, detected.Info.FormatId);
                        break;
                }
            }
            catch (Exception e)
            {
                return new Converter.ErrorInfo(Damaged, "The " + detected.Info.FormatId + " document is damaged: " + e.Message);
            }
            raw = Regex.Replace(raw.Replace("\0", ""), "\r\n|\r|\n", "\r\n");
            text = raw.Length == 0 || raw.EndsWith("\r\n") ? raw : raw + "\r\n";
            return null;
        }

        private static Detected Make(string formatId, DataKinds kind, bool isText, bool isMail, int code, string message)
        {
            return new Detected
            {
                Info = new Converter.SourceInfo(formatId, isText, isMail),
                Kind = kind,
                IsContainer = kind == DataKinds.DATA_CONTAINER,
                Error = code == 0 ? null : new Converter.ErrorInfo(code, message)
            };
        }

        private static Detected DetectCompound(byte[] d)
        {
            try
            {
                using (RootStorage root = RootStorage.Open(new MemoryStream(d, false), StorageModeFlags.None))
                {
                    var names = new HashSet<string>(root.EnumerateEntries().Select(e => e.Name));
                    if (names.Contains("__substg1.0_001A001F") || names.Contains("__substg1.0_001A001E"))
                    {
                        return Make("MSG", DataKinds.DATA_DOCUMENT, false, true, 0, null);
                    }
                    string id = names.Contains("WordDocument") ? "DOC"
                        : names.Contains("Workbook") || names.Contains("Book") ? "XLS"
                        : names.Contains("PowerPoint Document") ? "PPT" : "OLE";
                    return Make(id, id == "XLS" ? DataKinds.DATA_TABLE : DataKinds.DATA_DOCUMENT, true, false, NotConverted,
                        "Compound documents (" + id + ") are not converted by this library.");
                }
            }
            catch (Exception e)
            {
                return Make("OLE", DataKinds.DATA_UNKNOWN, false, false, Damaged, "Damaged compound file: " + e.Message);
            }
        }

        private static Detected DetectZip(byte[] d, bool openXmlAsDocuments)
        {
            try
            {
                using (var zip = new ZipArchive(new MemoryStream(d, false), ZipArchiveMode.Read))
                {
                    if (openXmlAsDocuments)
                    {
                        string id = zip.GetEntry("word/document.xml") != null ? "DOCX"
                            : zip.GetEntry("xl/workbook.xml") != null ? "XLSX"
                            : zip.GetEntry("ppt/presentation.xml") != null ? "PPTX"
                            : OpenDocumentId(zip);
                        if (id != null)
                        {
                            DataKinds kind = id == "XLSX" || id == "ODS" ? DataKinds.DATA_TABLE : DataKinds.DATA_DOCUMENT;
                            return Make(id, kind, true, false, 0, null);
                        }
                    }
                    return Make("ZIP", DataKinds.DATA_CONTAINER, false, false, 0, null);
                }
            }
            catch (Exception e)
            {
                return Make("ZIP", DataKinds.DATA_UNKNOWN, false, false, Damaged, "Damaged ZIP archive: " + e.Message);
            }
        }

        private static string OpenDocumentId(ZipArchive zip)
        {
            ZipArchiveEntry mimeType = zip.GetEntry("mimetype");
            if (mimeType == null || zip.GetEntry("content.xml") == null)
            {
                return null;
            }
            string mime;
            using (var reader = new StreamReader(mimeType.Open(), Encoding.ASCII))
            {
                mime = reader.ReadToEnd().Trim();
            }
            const string prefix = "application/vnd.oasis.opendocument.";
            if (!mime.StartsWith(prefix))
            {
                return null;
            }
            switch (mime.Substring(prefix.Length))
            {
                case "text":
                    return "ODT";
                case "spreadsheet":
                    return "ODS";
                case "presentation":
                    return "ODP";
                default:
                    return null;
            }
        }

        /// <summary>Text in UTF-8 (BOM or not), UTF-16 (BOM, or guessed from the zero bytes), else the ANSI code page;
        /// null for binary data.</summary>
        private static string DecodeText(byte[] d)
        {
            if (StartsWith(d, 0xEF, 0xBB, 0xBF))
            {
                return Encoding.UTF8.GetString(d, 3, d.Length - 3).TrimEnd('\0');
            }
            if (StartsWith(d, 0xFF, 0xFE))
            {
                return Encoding.Unicode.GetString(d, 2, (d.Length - 2) & ~1).TrimEnd('\0');
            }
            if (StartsWith(d, 0xFE, 0xFF))
            {
                return Encoding.BigEndianUnicode.GetString(d, 2, (d.Length - 2) & ~1).TrimEnd('\0');
            }
            int end = d.Length;
            while (end > 0 && d[end - 1] == 0)
            {
                end--;
            }
            string text;
            if (Array.IndexOf(d, (byte)0, 0, end) >= 0)
            {
                int evenZeros = 0, oddZeros = 0;
                for (int i = 0; i < end; i++)
                {
                    if (d[i] == 0)
                    {
                        if (i % 2 == 0)
                        {
                            evenZeros++;
                        }
                        else
                        {
                            oddZeros++;
                        }
                    }
                }
                Encoding utf16 = evenZeros * 10 <= oddZeros ? Encoding.Unicode
                    : oddZeros * 10 <= evenZeros ? Encoding.BigEndianUnicode : null;
                if (utf16 == null)
                {
                    return null;
                }
                text = utf16.GetString(d, 0, d.Length & ~1);
            }
            else
            {
                try
                {
                    text = StrictUtf8.GetString(d, 0, end);
                }
                catch (DecoderFallbackException)
                {
                    text = DeclaredEncoding(d).GetString(d, 0, end);
                }
            }
            text = text.TrimEnd('\0');
            int bad = text.Count(c => (c < 0x20 && c != '\t' && c != '\n' && c != '\r' && c != '\f' && c != '\v' && c != 0x1B) || c == 0x7F);
            return bad * 100 > text.Length ? null : text;
        }

        // A charset declared by an HTML/XML head (e.g. <meta charset="windows-1251">), else the ANSI code page.
        private static Encoding DeclaredEncoding(byte[] d)
        {
            string head = Encoding.ASCII.GetString(d, 0, Math.Min(d.Length, 4096));
            Match charset = Regex.Match(head, @"<(meta|\?xml)[^>]+(charset|encoding)\s*=\s*[""']?([A-Za-z0-9_.:-]+)", RegexOptions.IgnoreCase);
            if (charset.Success)
            {
                try
                {
                    return Encoding.GetEncoding(charset.Groups[3].Value);
                }
                catch (ArgumentException)
                {
                }
            }
            return Ansi;
        }

        private static string HtmlToText(string html)
        {
            const RegexOptions ic = RegexOptions.IgnoreCase | RegexOptions.Singleline;
            string s = Regex.Replace(html, @"<!--.*?-->|<(script|style|head|noscript|template)\b.*?</\1\s*>|<[!?].*?>", " ", ic);
            s = Regex.Replace(s, @"\s+", " ");
            s = Regex.Replace(s, @"<br\b[^>]*>", "\n", ic);
            s = Regex.Replace(s, @"</?(p|div|h[1-6]|li|ul|ol|dl|dt|dd|tr|table|caption|blockquote|pre|hr|title|section|article"
                + @"|aside|header|footer|nav|address|form|fieldset|figure|figcaption|main|center)\b[^>]*>", "\n", ic);
            s = Regex.Replace(s, @"</t[dh]\s*>", "\t", ic);
            s = Regex.Replace(s, @"<[^>]*>", "");
            s = WebUtility.HtmlDecode(s).Replace('\u00A0', ' ');
            s = Regex.Replace(s, @"[ \t]*\n[ \t]*", "\n");
            s = Regex.Replace(s, @" {2,}", " ");
            return Regex.Replace(s, @"\n{3,}", "\n\n").Trim();
        }

        private static string RtfToText(byte[] d)
        {
            var sb = new StringBuilder();
            var pending = new List<byte>();
            var groups = new Stack<Tuple<bool, int>>();
            Encoding encoding = Ansi;
            bool skip = false;
            int uc = 1, skipChars = 0, n = d.Length, i = 0;
            Action flush = () =>
            {
                if (pending.Count > 0)
                {
                    sb.Append(encoding.GetString(pending.ToArray()));
                    pending.Clear();
                }
            };
            Action<string> emit = s =>
            {
                flush();
                if (!skip)
                {
                    sb.Append(s);
                }
            };
            while (i < n)
            {
                char c = (char)d[i];
                if (c == '{' || c == '}')
                {
                    flush();
                    if (c == '{')
                    {
                        groups.Push(Tuple.Create(skip, uc));
                    }
                    else if (groups.Count > 0)
                    {
                        Tuple<bool, int> outer = groups.Pop();
                        skip = outer.Item1;
                        uc = outer.Item2;
                    }
                    skipChars = 0;
                    i++;
                }
                else if (c == '\r' || c == '\n')
                {
                    i++;
                }
                else if (c != '\\' || i + 1 >= n)
                {
                    i++;
                    if (skipChars > 0)
                    {
                        skipChars--;
                    }
                    else if (c >= 128)
                    {
                        if (!skip)
                        {
                            pending.Add((byte)c);
                        }
                    }
                    else
                    {
                        emit(c.ToString());
                    }
                }
                else if (d[i + 1] == '\'')
                {
                    byte b = 0;
                    bool valid = i + 3 < n && byte.TryParse(Encoding.ASCII.GetString(d, i + 2, 2),
                        System.Globalization.NumberStyles.HexNumber, null, out b);
                    i += 4;
                    if (skipChars > 0)
                    {
                        skipChars--;
                    }
                    else if (valid && !skip)
                    {
                        pending.Add(b);
                    }
                }
                else if (!char.IsLetter((char)d[i + 1]))
                {
                    char symbol = (char)d[i + 1];
                    i += 2;
                    if (symbol == '*')
                    {
                        flush();
                        skip = true;
                    }
                    else if (symbol == '\r' || symbol == '\n')
                    {
                        emit("\n");
                    }
                    else if (symbol == '~')
                    {
                        emit(" ");
                    }
                    else if (symbol == '_')
                    {
                        emit("-");
                    }
                    else if (symbol == '\\' || symbol == '{' || symbol == '}')
                    {
                        emit(symbol.ToString());
                    }
                }
                else
                {
                    int j = i + 1;
                    while (j < n && d[j] < 128 && char.IsLetter((char)d[j]))
                    {
                        j++;
                    }
                    string word = Encoding.ASCII.GetString(d, i + 1, j - i - 1);
                    int start = j;
                    if (j < n && (d[j] == '-' || char.IsDigit((char)d[j])))
                    {
                        j++;
                        while (j < n && char.IsDigit((char)d[j]))
                        {
                            j++;
                        }
                    }
                    int value;
                    bool hasValue = int.TryParse(Encoding.ASCII.GetString(d, start, j - start), out value);
                    if (j < n && d[j] == ' ')
                    {
                        j++;
                    }
                    i = j;
                    switch (word)
                    {
                        case "u":
                            emit(((char)(value < 0 ? value + 65536 : value)).ToString());
                            skipChars = uc;
                            break;
                        case "uc":
                            uc = hasValue ? value : 1;
                            break;
                        case "ansicpg":
                            try
                            {
                                flush();
                                encoding = Encoding.GetEncoding(value);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case "bin":
                            i += Math.Max(value, 0);
                            break;
                        default:
                            string replacement;
                            if (RtfWords.TryGetValue(word, out replacement))
                            {
                                emit(replacement);
                            }
                            else if (RtfSkipped.Contains(word))
                            {
                                flush();
                                skip = true;
                            }
                            break;
                    }
                }
            }
            flush();
            return sb.ToString().Trim();
        }

        private static string MsgText(byte[] d)
        {
            using (RootStorage root = RootStorage.Open(new MemoryStream(d, false), StorageModeFlags.None))
            {
                string subject = MsgString(root, "0037");
                string body = MsgString(root, "1000");
                CfbStream html;
                if (body == null && root.TryOpenStream("__substg1.0_10130102", out html))
                {
                    body = HtmlToText(DecodeText(ReadAll(html)) ?? "");
                }
                return subject == null ? body ?? "" : subject + "\n\n" + body;
            }
        }

        private static string MsgString(Storage storage, string tag)
        {
            CfbStream stream;
            if (storage.TryOpenStream("__substg1.0_" + tag + "001F", out stream))
            {
                return Encoding.Unicode.GetString(ReadAll(stream)).TrimEnd('\0');
            }
            if (storage.TryOpenStream("__substg1.0_" + tag + "001E", out stream))
            {
                return Ansi.GetString(ReadAll(stream)).TrimEnd('\0');
            }
            return null;
        }

        private static byte[] ReadAll(Stream stream)
        {
            using (stream)
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }

        private static string OfficeText(byte[] d, string formatId)
        {
            using (var zip = new ZipArchive(new MemoryStream(d, false), ZipArchiveMode.Read))
            {
                switch (formatId)
                {
                    case "DOCX":
                        return XmlText(zip.GetEntry("word/document.xml"));
                    case "PPTX":
                        return string.Join("\n", Numbered(zip, @"^ppt/slides/slide(\d+)\.xml$").Select(XmlText));
                    case "XLSX":
                        List<string> shared = SharedStrings(zip.GetEntry("xl/sharedStrings.xml"));
                        return string.Join("\n", Numbered(zip, @"^xl/worksheets/sheet(\d+)\.xml$").Select(e => SheetText(e, shared)));
                    default:
                        return XmlText(zip.GetEntry("content.xml"));
                }
            }
        }

        private static IEnumerable<ZipArchiveEntry> Numbered(ZipArchive zip, string pattern)
        {
            return zip.Entries.Select(e => new { Entry = e, Match = Regex.Match(e.FullName, pattern) })
                .Where(x => x.Match.Success).OrderBy(x => long.Parse(x.Match.Groups[1].Value)).Select(x => x.Entry);
        }

        private static XmlReader OpenXml(ZipArchiveEntry entry)
        {
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null, CloseInput = true };
            return XmlReader.Create(entry.Open(), settings);
        }

        // Paragraph text of WordprocessingML, DrawingML (slides) and OpenDocument content.
        private static string XmlText(ZipArchiveEntry entry)
        {
            var sb = new StringBuilder();
            int skipDepth = -1;
            string open = null;
            using (XmlReader r = OpenXml(entry))
            {
                while (r.Read())
                {
                    if (skipDepth >= 0)
                    {
                        skipDepth = r.NodeType == XmlNodeType.EndElement && r.Depth == skipDepth ? -1 : skipDepth;
                        continue;
                    }
                    switch (r.NodeType)
                    {
                        case XmlNodeType.Element:
                            string name = r.LocalName;
                            open = r.IsEmptyElement ? null : name;
                            if (name == "instrText" || name == "delText" || name == "Fallback" || name == "tabs"
                                || name == "tracked-changes" || name == "annotation")
                            {
                                skipDepth = r.IsEmptyElement ? -1 : r.Depth;
                            }
                            else if (name == "tab")
                            {
                                sb.Append('\t');
                            }
                            else if (name == "br" || name == "cr" || name == "line-break")
                            {
                                sb.Append('\n');
                            }
                            else if (name == "s" && r.NamespaceURI.Contains("opendocument"))
                            {
                                int count;
                                sb.Append(' ', int.TryParse(r.GetAttribute("c", r.NamespaceURI), out count) ? count : 1);
                            }
                            else if ((name == "p" || name == "h") && r.IsEmptyElement)
                            {
                                sb.Append('\n');
                            }
                            break;
                        case XmlNodeType.EndElement:
                            open = null;
                            if (r.LocalName == "p" || r.LocalName == "h")
                            {
                                sb.Append('\n');
                            }
                            break;
                        case XmlNodeType.Text:
                        case XmlNodeType.CDATA:
                        case XmlNodeType.SignificantWhitespace:
                            sb.Append(r.Value);
                            break;
                        case XmlNodeType.Whitespace:
                            if (open == "t" || open == "span")
                            {
                                sb.Append(r.Value);
                            }
                            break;
                    }
                }
            }
            return sb.ToString();
        }

        private static List<string> SharedStrings(ZipArchiveEntry entry)
        {
            var strings = new List<string>();
            if (entry == null)
            {
                return strings;
            }
            using (XmlReader r = OpenXml(entry))
            {
                StringBuilder current = null;
                bool inText = false;
                int skipDepth = -1;
                while (r.Read())
                {
                    if (skipDepth >= 0)
                    {
                        skipDepth = r.NodeType == XmlNodeType.EndElement && r.Depth == skipDepth ? -1 : skipDepth;
                    }
                    else if (r.NodeType == XmlNodeType.Element)
                    {
                        if (r.LocalName == "si")
                        {
                            current = new StringBuilder();
                            if (r.IsEmptyElement)
                            {
                                strings.Add("");
                            }
                        }
                        else if (r.LocalName == "rPh" && !r.IsEmptyElement)
                        {
                            skipDepth = r.Depth; // phonetic reading
                        }
                        inText = r.LocalName == "t" && !r.IsEmptyElement;
                    }
                    else if (r.NodeType == XmlNodeType.EndElement)
                    {
                        inText = false;
                        if (r.LocalName == "si")
                        {
                            strings.Add(current.ToString());
                        }
                    }
                    else if (inText && current != null)
                    {
                        current.Append(r.Value);
                    }
                }
            }
            return strings;
        }

        // Rows of a worksheet: cells separated by tabs, one row a line.
        private static string SheetText(ZipArchiveEntry entry, List<string> shared)
        {
            var sb = new StringBuilder();
            var row = new List<string>();
            var cell = new StringBuilder();
            string type = null;
            bool inValue = false;
            using (XmlReader r = OpenXml(entry))
            {
                while (r.Read())
                {
                    string name = r.LocalName;
                    if (r.NodeType == XmlNodeType.Element)
                    {
                        if (name == "c")
                        {
                            type = r.GetAttribute("t");
                            cell.Clear();
                            if (r.IsEmptyElement)
                            {
                                row.Add("");
                            }
                        }
                        inValue = (name == "v" || name == "t") && !r.IsEmptyElement;
                    }
                    else if (r.NodeType == XmlNodeType.EndElement)
                    {
                        inValue = false;
                        if (name == "c")
                        {
                            string value = cell.ToString();
                            int index;
                            row.Add(type == "s" && int.TryParse(value, out index) && index >= 0 && index < shared.Count ? shared[index]
                                : type == "b" ? (value == "1" ? "TRUE" : "FALSE") : value);
                        }
                        else if (name == "row")
                        {
                            sb.Append(string.Join("\t", row).TrimEnd('\t')).Append('\n');
                            row.Clear();
                        }
                    }
                    else if (inValue)
                    {
                        cell.Append(r.Value);
                    }
                }
            }
            return sb.ToString();
        }

        private static bool StartsWith(byte[] d, params byte[] signature)
        {
            if (d.Length < signature.Length)
            {
                return false;
            }
            for (int i = 0; i < signature.Length; i++)
            {
                if (d[i] != signature[i])
                {
                    return false;
                }
            }
            return true;
        }

        private static string Extension(string name)
        {
            if (name == null)
            {
                return "";
            }
            int dot = name.LastIndexOf('.');
            return dot > Math.Max(name.LastIndexOf('\\'), name.LastIndexOf('/')) ? name.Substring(dot).ToLowerInvariant() : "";
        }
    }
}

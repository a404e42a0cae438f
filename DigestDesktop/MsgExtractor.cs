/*
 * Turns an Outlook message's compound storage into a flat list of DataEntity items: one body
 * entity per message and one entity per attached file, recursing into embedded messages.
 * GetDataEntities copies the bytes to a temp file because Storage opens paths. It then sets the
 * unicode and encodeStr fields from GetEncoding and calls extractAttaches, which uses those fields
 * for every property-stream name. The compressed RTF body is preferred and the plain body is the
 * fallback. Non-Unicode strings pass through the external converter in GetUnicodeBytes, so all
 * names and bodies end up as UTF-16.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using Edanmo.OleStorage;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Extracts the body and the attachments of an Outlook message.
    /// </summary>
    class MsgExtractor : BaseExtractor
    {
        /// <summary>
        /// This suffix is added to each message's path prefix to name its body entity, including
        /// the bodies of embedded messages.
        /// </summary>
        private static readonly string _bodyName = Converters.MailBodyMacros;

        /// <summary>
        /// Set by GetDataEntities for each message. When true, string streams already hold UTF-16
        /// and GetUnicodeBytes returns them unchanged.
        /// </summary>
        private bool unicode;
        /// <summary>
        /// Appended to property-stream names so that lookups match the string encoding chosen for
        /// the current message.
        /// </summary>
        private string encodeStr;
        /// <summary>
        /// Replaced by the decompressor's output whenever a compressed RTF body is present.
        /// </summary>
        private int codePage = 1252;

        List<DataEntity> dataEntities;

        /// <summary>
        /// For non-Unicode messages, the converter turns the raw bytes into text and the last two
        /// characters are dropped, so a 10-character result keeps 8. A null result or one shorter
        /// than two characters becomes CRLF.
        /// </summary>
        private byte[] GetUnicodeBytes(byte[] bytes)
        {
            if (unicode)
                return bytes;

            string text = "";
            Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo;
            Evmenex.ASCnvLib.Converter.ErrorInfo errorInfo;

            Evmenex.ASCnvLib.Converter.ConvertMemoryToMemory(bytes, out text, out sourceInfo, out errorInfo);

            if (text == null || text.Length < 2)
                text = "\r\n";
            else
                text = text.Substring(0, text.Length - 2);

            // Converter errors are logged under the name "unknown" but do not stop extraction, and
            // whatever text came back is still used.
            if (errorInfo != null && errorInfo.Code > 0)
                LogStream.AddString(MessageCategory.ERROR, ErrorAsText("unknown", errorInfo));

            // The text is encoded as UTF-8 and converted to UTF-16LE, which is the form every
            // caller decodes with Encoding.Unicode.
            return Encoding.Convert(Encoding.UTF8, Encoding.Unicode, Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// Returns 1 or 2 for the first root element matching one of the two names, and 0 if
        /// neither exists. GetDataEntities treats 2 as non-Unicode and anything else, including 0,
        /// as Unicode.
        /// </summary>
        private static int GetEncoding(Storage msg)
        {
            foreach (StatStg element in msg.Elements())
            {
                if (element.Name == "__substg1.0_001A001F")
                    return 1;
                if (element.Name == "__substg1.0_001A001E")
                    return 2;
            }
            return 0;
        }

        public static bool IsMsgOutlook2007(string filename, byte[] data)
        {
            // Data shorter than the 8-byte header table is rejected before any indexing.
            if (data.Length < 8)
                return false;

            byte[] header = new byte[] { 208, 207, 17, 224, 161, 177, 26, 225 };
            for (int i = 0; i < 7; i++)
            {
                if (data[i] != header[i])
                    return false;
            }

            // Storage needs a path, so the data is copied to a temp file, and the outer finally
            // deletes it on every return path.
            string tempFile = Path.GetTempFileName();
            File.WriteAllBytes(tempFile, data);
            try
            {
                if (!Storage.IsCompoundStorageFile(tempFile))
                    return false;

                Storage msg = new Storage(tempFile);
                try
                {
                    return GetEncoding(msg) != 0;
                }
                finally
                {
                    // The storage is closed first so that its handle is released before the temp
                    // file is deleted.
                    msg.Close();
                }
            }
            finally
            {
                File.Delete(tempFile);
            }
        }

        public override List<DataEntity> GetDataEntities(string filename, byte[] data)
        {
            // A new list is made on each call, so repeated calls on one instance do not pile up
            // entities.
            dataEntities = new List<DataEntity>();

            string tempFile = Path.GetTempFileName();
            File.WriteAllBytes(tempFile, data);

            Storage msg = new Storage(tempFile);
            // The encoding is chosen once from the top-level message and reused for every embedded
            // message during recursion.
            if (GetEncoding(msg) == 2)
            {
                unicode = false;
                encodeStr = "001E";
            }
            else
            {
                unicode = true;
                encodeStr = "001F";
            }

            try
            {
                // The top-level prefix is empty, so an attachment "a.pdf" inside an embedded
                // message named "Fwd" becomes "Fwd.msg\a.pdf", and that message's body becomes
                // "Fwd.msg\:BODY:".
                extractAttaches(msg, dataEntities, "");
            }
            finally
            {
                msg.Close();
                File.Delete(tempFile);
            }

            return dataEntities;
        }

        public void extractAttaches(Storage msgFile, List<DataEntity> datasList, string filename)
        {
            Edanmo.OleStorage.Stream stream;
            try
            {
                byte[] rtf = new byte[0];
                // If the compressed RTF stream exists, it is decompressed, and the decompressor
                // also supplies the code page.
                if (msgFile.Elements().Any(element => element.Name == "__substg1.0_10090102"))
                {
                    stream = msgFile.OpenStream("__substg1.0_10090102");
                    byte[] compressed = new byte[stream.Length];
                    stream.Read(compressed, 0, (int)stream.Length);

                    LZFuDecompessor decompressor = new LZFuDecompessor();
                    rtf = decompressor.Decompress(compressed, out codePage);
                }
                if (rtf.Length > 0)
                {
                    // The decompressed bytes are read as UTF-16, and alt attributes with
                    // double-quoted values are removed.
                    string body = Encoding.Unicode.GetString(rtf);
                    body = Regex.Replace(body, "alt=\\u0022[^\\u0022]+\\u0022", "");
                    datasList.Add(new DataEntity(filename + _bodyName, Encoding.Unicode.GetBytes(body)));
                }
                else
                {
                    // Without RTF, the plain body stream with the encoding suffix is read. If it
                    // is missing, the COMException skips the body only.
                    stream = msgFile.OpenStream("__substg1.0_1000" + encodeStr);
                    byte[] plain = new byte[stream.Length];
                    stream.Read(plain, 0, (int)stream.Length);

                    // Angle-bracketed http and mailto links are removed from the plain body.
                    string body = Regex.Replace(Encoding.Unicode.GetString(GetUnicodeBytes(plain)), "(<http://[^>]+>|<mailto:[^>]+>)", "");
                    datasList.Add(new DataEntity(filename + _bodyName, Encoding.Unicode.GetBytes(body)));
                }
            }
            catch (COMException)
            {
            }

            // The attachment scan runs even when reading the body threw a COMException.
            foreach (StatStg element in msgFile.Elements())
            {
                // Attachment storages are recognized by the "__attach" name prefix.
                if (element.Type == StatStg.ElementType.Storage && element.Name.Substring(0, 8) == "__attach")
                {
                    Storage attach = msgFile.OpenStorage(element.Name);
                    foreach (StatStg attachElement in attach.Elements())
                    {
                        // A storage with this name is an embedded message. Its display name is
                        // read from the attachment, and the recursion adds ".msg\" to it, so
                        // nesting builds paths such as "Outer.msg\Inner.msg\".
                        if (attachElement.Type == StatStg.ElementType.Storage && attachElement.Name == "__substg1.0_3701000D")
                        {
                            stream = attach.OpenStream("__substg1.0_3001" + encodeStr);
                            byte[] name = new byte[stream.Length];
                            stream.Read(name, 0, (int)stream.Length);

                            Storage embedded = attach.OpenStorage("__substg1.0_3701000D");
                            extractAttaches(embedded, datasList, filename + Encoding.Unicode.GetString(GetUnicodeBytes(name)) + ".msg\\");
                        }

                        // A stream with this name holds the attached file's bytes, which are
                        // stored unconverted. The file's name comes from another property stream
                        // that uses the encoding suffix.
                        if (attachElement.Type == StatStg.ElementType.Stream && attachElement.Name == "__substg1.0_37010102")
                        {
                            stream = attach.OpenStream("__substg1.0_37010102");
                            byte[] content = new byte[stream.Length];
                            stream.Read(content, 0, (int)stream.Length);

                            stream = attach.OpenStream("__substg1.0_3707" + encodeStr);
                            byte[] name = new byte[stream.Length];
                            stream.Read(name, 0, (int)stream.Length);

                            datasList.Add(new DataEntity(filename + Encoding.Unicode.GetString(GetUnicodeBytes(name)), content));
                        }
                    }
                }
            }
        }
    }
}

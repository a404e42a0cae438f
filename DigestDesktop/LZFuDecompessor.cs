/*
 * Decompresses LZFu-compressed RTF and pulls out the HTML encapsulated in it. Decompress checks
 * the 16-byte header, seeds the output with the 207-byte preset dictionary, decodes flag-driven
 * literals and back references, then hands the whole buffer, dictionary included, to the nested
 * HtmlExstractor. That extractor reads the font table to learn each font's code page and tokenizes
 * the RTF from the first '<'. It keeps text and hex-escaped bytes in the current font's code page
 * and converts them to UTF-16 at each font switch. The RTF's ANSI code page comes back through the
 * out parameter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Ralrilor.Digest
{
    internal class LZFuDecompessor
    {
        /// <summary>
        /// Reads the four bytes at offset as a UInt32 in the machine's byte order, as BitConverter
        /// does; Array.Copy throws if fewer than four bytes remain.
        /// </summary>
        private UInt32 Byte4Int(byte[] buf, long offset)
        {
            byte[] bytes = new byte[4];
            Array.Copy(buf, offset, bytes, 0, 4);
            return BitConverter.ToUInt32(bytes, 0);
        }

        /// <summary>
        /// Throws InvalidDataException unless count bytes exist from offset on, so short input
        /// fails with a clear message instead of an index error.
        /// </summary>
        private static void EnsureAvailable(byte[] buf, long offset, int count)
        {
            if (offset < 0 || offset + count > buf.Length)
                throw new InvalidDataException("LZFu compressed data is truncated.");
        }

        public byte[] Decompress(byte[] lzData, out int CodePage)
        {
            //Parsing LZFu header

            long pos = 0;

            // The header is four 4-byte fields: compressed size, raw size, compression type and
            // CRC.
            if (lzData == null || lzData.Length < 16)
                throw new InvalidDataException("LZFu header is incomplete.");

            UInt32 compsize = Byte4Int(lzData, pos);
            pos += 4;

            UInt32 rawsize = Byte4Int(lzData, pos);
            pos += 4;

            UInt32 comptype = Byte4Int(lzData, pos);
            pos += 4;

            UInt32 crc = Byte4Int(lzData, pos);
            pos += 4;


            // The payload after the header is copied out so that pos can index it from zero.
            byte[] inputbuf = new byte[lzData.Length - 16];
            Array.Copy(lzData, 16, inputbuf, 0, lzData.Length - 16);
            pos = 0;

            // Each reference (2 input bytes) expands to at most 17 output bytes.
            if (rawsize > (long)inputbuf.Length * 17 / 2)
                throw new InvalidDataException("LZFu raw size does not match compressed data length.");

            // The output holds the 207-byte preset dictionary followed by rawsize decoded bytes;
            // because the dictionary starts at index 0, back references can address this linear
            // buffer as if it were the 4096-byte ring.
            byte[] outputbuf = new byte[rawsize + 207];
            long outpos = 0;

            UInt32 flags = 0;
            long flagCount = 0;

            string dictionary =
                @"{\rtf1\ansi\mac\deff0\deftab720{\fonttbl;}{\f0\fnil \froman \fswiss \fmodern \fscript \fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\colortbl\red0\green0\blue0" + "\r\n" +
                @"\par \pard\plain\f0\fs20\b\i\u\tab\tx";
            // Only the first 207 bytes of the dictionary text are copied, and outpos starts right
            // after them.
            Array.Copy(UTF8Encoding.ASCII.GetBytes(dictionary), 0, outputbuf, 0, 207);
            outpos = 207;

            // Type "MELA": the RTF follows the header uncompressed.
            if (comptype == 0x414C454D)
            {
                // Copies at most the bytes available, and moving outpos to the end makes the
                // decode loop below skip entirely.
                Array.Copy(inputbuf, 0, outputbuf, 207, Math.Min(rawsize, inputbuf.Length));
                outpos += rawsize;
            }


            while (outpos < rawsize + 207)
            {
                // A fresh flag byte is read before every eighth token and shifted right after each
                // token, so bits are used low bit first; flags 0x05 means tokens one and three are
                // references and the other six are literals.
                if ((flagCount++) % 8 == 0)
                {
                    EnsureAvailable(inputbuf, pos, 1);
                    flags = inputbuf[pos++];

                }
                else
                {

                    flags = flags >> 1;
                }

                if ((flags & 1) == 1)
                {
                    EnsureAvailable(inputbuf, pos, 2);
                    // The first byte and the high nibble of the second form a 12-bit ring offset,
                    // and the low nibble plus two is the length, 2 to 17; bytes 0x12 0x34 give
                    // offset 0x123 = 291 and length 6.
                    int refOffset = inputbuf[pos++] << 4 | inputbuf[pos] >> 4;
                    int refLen = (inputbuf[pos++] & 0x0F) +2;

                    // Turns the ring offset into a buffer index in the current 4096-byte block,
                    // stepping back one block if it lands at or past outpos: at outpos 5000,
                    // offset 300 gives 4396, while offset 1000 gives 5096 and then 1000.
                    refOffset = (int)((outpos / 4096) * 4096 + refOffset);
                    if (refOffset >= outpos)
                    {
                        refOffset = refOffset - 4096;
                    }

                    int RefEnd = refOffset + refLen;
                    // Bytes are copied one at a time so a reference may overlap the bytes it
                    // produces, e.g. offset outpos-1 with length 5 repeats the last byte five
                    // times; an index outside the buffer ends this copy and decoding goes on.
                    try
                    {
                        while (refOffset < RefEnd)
                        {
                            outputbuf[outpos++] = outputbuf[refOffset++];
                        }
                    }
                    catch { }
                }
                else
                {
                    EnsureAvailable(inputbuf, pos, 1);
                    outputbuf[outpos++] = inputbuf[pos++];
                }
            }

            // The decoded buffer still begins with the dictionary text, which holds no '<', so
            // that prefix is skipped before any output is produced.
            HtmlExstractor extractor = new HtmlExstractor();
            byte[] htmlData = extractor.GetHTML(outputbuf);

            // Key 0 holds the ANSI code page stored by the font-table scan, which runs before the
            // htmltag check, so CodePage is set even when no HTML was found.
            extractor.codePages.TryGetValue(0, out CodePage);

            return htmlData;
        }

        /// <summary>
        /// Single-use tokenizer: pos and the buffers persist, and getCP adds key 0 to codePages, so
        /// a second GetHTML call on one instance would fail at that Add.
        /// </summary>
        private class HtmlExstractor
        {
            /// <summary>
            /// Index into the RTF text, advanced by GetHTML's loop.
            /// </summary>
            private int pos = 0;

            /// <summary>
            /// True after text was written, so a following space is literal; false after a control
            /// word, whose delimiting space is dropped.
            /// </summary>
            private bool spaceCopy = false;

            /// <summary>
            /// Finished output as UTF-16 bytes.
            /// </summary>
            private MemoryStream outputStr = new MemoryStream();

            /// <summary>
            /// Bytes of the current run, still encoded in curCP; after each flush it is rewritten
            /// from position zero, and only bytes up to Position are read.
            /// </summary>
            private MemoryStream word = new MemoryStream();

            /// <summary>
            /// The token being built from the RTF text.
            /// </summary>
            private StringBuilder tag = new StringBuilder();

            /// <summary>
            /// False between \htmlrtf and \htmlrtf0, where text and hex escapes are suppressed.
            /// </summary>
            private bool mayCopy = true;

            /// <summary>
            /// Font control word such as \f2 mapped to its \fcharset value.
            /// </summary>
            public Dictionary<string, int> charSets = new Dictionary<string, int>();
            /// <summary>
            /// RTF charset number mapped to a Windows code page; charset 1 maps to 0, which
            /// Encoding.GetEncoding treats as the default encoding.
            /// </summary>
            public Dictionary<int, int> codePages = new Dictionary<int, int>();
            /// <summary>
            /// Code page for encoding text until the first font switch replaces it.
            /// </summary>
            int curCP = 1252;

            public HtmlExstractor()
            {
                codePages.Add(1, 0);
                codePages.Add(2, 1252);    //Ansi
                codePages.Add(77, 10000);  //Mac Roman
                codePages.Add(78, 10001);  //Mac Shift Jis
                codePages.Add(79, 10003);  //Mac Hangul
                codePages.Add(83, 10005);  //Mac Hebrew
                codePages.Add(84, 10004);  //Mac Arabic
                codePages.Add(85, 10006);  //Mac Greek
                codePages.Add(86, 10081);  //Mac Turkish
                codePages.Add(87, 10021);  //Mac Thai
                codePages.Add(88, 10029);  //Mac East European
                codePages.Add(89, 10007);  //Mac Russian
                codePages.Add(128, 932);    //Shift JIS
                codePages.Add(129, 949);    //Hangul
                codePages.Add(130, 1361);   //Johab
                codePages.Add(134, 936);    //GB2312
                codePages.Add(136, 950);    //Big5
                codePages.Add(161, 1253);   //Greek
                codePages.Add(162, 1254);   //Turkish
                codePages.Add(163, 1258);   //Vietnamese
                codePages.Add(177, 1255);   //Hebrew
                codePages.Add(178, 1256);   //Arabic
                codePages.Add(186, 1257);   //Baltic
                codePages.Add(204, 1251);   //Russian
                codePages.Add(222, 874);    //Thai
                codePages.Add(238, 1250);   //Eastern European
                codePages.Add(254, 437);    //PC 437
                codePages.Add(255, 850);    //OEM
            }

            /// <summary>
            /// Records each font-table entry of the form {\fN\family\fcharsetM, or with a second
            /// control word after the family and a space, as \fN mapped to M, keeping only matches
            /// with exactly two numbers; {\f2\fswiss\fcharset204 gives \f2 mapped to 204. The first
            /// entry for a font number wins.
            /// </summary>
            private void getCP(byte[] data)
            {
                string source = ASCIIEncoding.ASCII.GetString(data);
                foreach (System.Text.RegularExpressions.Match item in System.Text.RegularExpressions.Regex.Matches(source, @"({\\f\d+\\\w+\s\\\w+\\fcharset\d+|{\\f\d+\\\w+\\fcharset\d+)"))
                {
                    if (System.Text.RegularExpressions.Regex.Matches(item.Value, @"\d+").Count == 2)
                    {
                        string refNum = System.Text.RegularExpressions.Regex.Matches(item.Value, @"\\f\d+")[0].Value;
                        int charSet = Convert.ToInt32(System.Text.RegularExpressions.Regex.Matches(item.Value, @"\d+")[1].Value);

                        if (!charSets.ContainsKey(refNum))
                        {
                            charSets.Add(refNum, charSet);
                        }
                    }
                }

                // Where the RTF names no \ansicpg, the ANSI code page is 1252.
                codePages.Add( 0, 
                    Convert.ToInt32(
                    System.Text.RegularExpressions.Regex.Match(
                    System.Text.RegularExpressions.Regex.Match(source + @"\ansicpg1252", @"\\ansicpg\d+").Value, @"\d+").Value));
            }

            /// <summary>
            /// Handles one token: a lone space or plain text is encoded in curCP into word, an \'hh
            /// escape writes the raw byte hh plus any trailing text, a font word \fN flushes word
            /// to the UTF-16 output and switches curCP, and any other control word is dropped.
            /// </summary>
            private void Append2Out(string Text)
            {
                if (Text == " ")
                {
                    var decoder = System.Text.Encoding.GetEncoding(curCP);
                    word.Write(decoder.GetBytes(" "), 0, decoder.GetBytes(" ").Length);
                    spaceCopy = true;
                    return;
                }

                if (Text.StartsWith(@"\'") & mayCopy)
                {
                    // The token \'e9t yields byte 0xE9 and then t in the current code page; the
                    // raw byte reads correctly because word is later decoded with that same code
                    // page.
                    word.WriteByte(Byte.Parse(Text.Substring(2, 2), System.Globalization.NumberStyles.HexNumber));
                    if (Text.Length > 4)
                    {
                        var decoder = System.Text.Encoding.GetEncoding(curCP);
                        word.Write(decoder.GetBytes(Text.Substring(4)), 0, decoder.GetBytes(Text.Substring(4)).Length);
                    }
                    spaceCopy = true;
                    return;
                }


                // Flushing before curCP changes keeps each run decoded with the code page it was
                // encoded in.
                if (System.Text.RegularExpressions.Regex.IsMatch(Text, @"^\\f\d+$"))
                {
                    var decoder = System.Text.Encoding.GetEncoding(curCP);
                    byte[] wordbuf = new byte[word.Position];
                    var wordEnd = word.Position;
                    word.Position = 0;
                    word.Read(wordbuf, 0, (int)wordEnd);
                    byte[] outWord = System.Text.Encoding.Convert(decoder, System.Text.Encoding.Unicode, wordbuf);
                    outputStr.Write(outWord, 0, outWord.Length);
                    word.Position = 0;
                    int charSet=0;
                    // An unknown font gives charset 0, the ANSI page, and an unknown charset gives
                    // code page 0, the default encoding, because TryGetValue leaves zero on a
                    // miss.
                    charSets.TryGetValue(Text, out charSet);
                    codePages.TryGetValue(charSet, out curCP);
                    spaceCopy = false;
                    return;
                }

                if (Text.StartsWith(@"\"))
                {
                    spaceCopy = false;
                    return;
                }

                if (mayCopy)
                {
                    var decoder = System.Text.Encoding.GetEncoding(curCP);
                    byte[] sourceBuf = decoder.GetBytes(Text);
                    word.Write(sourceBuf, 0, sourceBuf.Length); 
                    spaceCopy = true;
                }
            }

            /// <summary>
            /// Returns the encapsulated HTML as UTF-16 bytes, or an empty array when the RTF has no
            /// \*\htmltag group.
            /// </summary>
            public byte[] GetHTML(byte[] RtfData)
            {
                getCP(RtfData);

                string source = ASCIIEncoding.ASCII.GetString(RtfData);

                if (!(source.Contains(@"{\*\htmltag")))
                {
                    return new byte[0];
                }

                // Skips to the first '<', past the font table and other header groups; if there is
                // none, pos reaches the end and nothing is emitted.
                for (int i = 0; i < source.Length; i++)
                {
                    if (source[i] == '<')
                    {
                        break;
                    }

                    pos++;
                }
                // Sets curCP from font 0 before any text is collected.
                Append2Out(@"\f0");
                while (pos < source.Length - 1)
                {
                    tag.Append(source[pos]);

                    // Braces and line breaks are one-character tokens that are discarded; a space
                    // while spaceCopy is false is also a lone token, taken as a control word's
                    // delimiter.
                    if (tag[0] == '{' | tag[0] == '}' | tag[0] == '\n' | tag[0] == '\r')
                    {
                        pos++;
                    }
                    else if ((tag[0] == ' ') & (!spaceCopy))
                    {
                        pos++;
                    }
                    else
                    {
                        pos++;
                        // Otherwise the token grows until the next character is a delimiter:
                        // backslash, brace, angle bracket, line break, space or quote.
                        if ((pos < source.Length - 1) &
                            (source[pos] != '\\') &
                            (source[pos] != '{') &
                            (source[pos] != '}') &
                            (source[pos] != '<') &
                            (source[pos] != '>') &
                            (source[pos] != '\n') &
                            (source[pos] != '\r') &
                            (source[pos] != ' ') &
                            (source[pos] != '"'))
                        {
                            continue;
                        }
                    }

                    if (tag.ToString() == "{" | tag.ToString() == "}" | tag.ToString() == "\n" | tag.ToString() == "\r")
                    {
                        tag = new StringBuilder();
                        continue;
                    }

                    switch (tag.ToString())
                    {
                        case "\\par":
                            var decoder = System.Text.Encoding.GetEncoding(curCP);
                            // Written as a line feed followed by a carriage return, in curCP.
                            string lineBreak = '\n' + '\r'.ToString();
                            byte[] lineBreakBytes = System.Text.Encoding.Convert(System.Text.Encoding.ASCII, decoder, System.Text.Encoding.ASCII.GetBytes(lineBreak));                            
                            word.Write(lineBreakBytes, 0, lineBreakBytes.Length);
                            spaceCopy = false;
                            break;
                        case "\\tab":
                            Append2Out(" ");
                            spaceCopy = false;
                            break;
                        case " ":
                            // A delimiting space is only swallowed here and sets spaceCopy; a
                            // space that arrives with spaceCopy already set is written as text.
                            if (spaceCopy) { Append2Out(" "); } else spaceCopy = true;
                            break;
                        case @"\htmlrtf":
                            mayCopy = false;
                            spaceCopy = false;
                            break;
                        case @"\htmlrtf0":
                            mayCopy = true;
                            spaceCopy = false;
                            break;
                        default:
                            Append2Out(tag.ToString());
                            break;
                    }
                    tag = new StringBuilder();
                }
                // The final flush converts whatever is still left in word.
                Append2Out(@"\f0");
                byte[] returnData = new byte[outputStr.Length];
                outputStr.Position = 0;
                outputStr.Read(returnData, 0, (int)outputStr.Length);

                string decodedStr = Encoding.Unicode.GetString(returnData);
                // Output without a closing </html> is wrapped in html and body tags; empty output
                // stays empty.
                if ((!decodedStr.Contains(@"</html>")) & (returnData.Length > 0))
                {
                    StringBuilder html = new StringBuilder();
                    html.Append(@"<html><body>");
                    html.Append(decodedStr);
                    html.Append(@"</body></html>");
                    returnData = Encoding.Unicode.GetBytes(html.ToString());
                }
                return returnData;
            }
        }
    }
}

/*
 * Collects static helpers for classifying characters, reading and writing text files in UTF-16 or
 * the ANSI code page, rejoining fixed-width text into paragraphs, run-length coding, byte-plane
 * interleaving, single-bit tests and raw byte conversions. A 65536-entry table of bit masks,
 * filled once by the static constructor, holds the character classes of every UTF-16 code unit,
 * and the Is/IsNot predicates and the text scanners read their answers from it. Reflowing runs
 * TextIsDOSFormatted, then RemoveDOSFormatting, whose copy helpers append each line to one shared
 * output buffer through a ref write position. Each RLE decoder reads the header-plus-records
 * layout its matching encoder writes, and each Gather method reverses the byte order its Strip
 * counterpart produces.
 */
using System;
using System.Text;                    
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace Torvovio.Text
{
    /// <summary>
    /// All members are static; the table and its masks are set up in the static constructor before
    /// any member can run.
    /// </summary>
    public sealed class TextUtilites
    {
        #region character class sets
        /// <summary>
        /// Each mask is one bit of a ushort entry in the symbols table, so a code unit can belong
        /// to several classes at once and a class test is a single AND.
        /// </summary>
        const ushort cmsk_SentenceTerminate = 1 << 0;
        const ushort cmsk_ParagraphTerminate = 1 << 1;
        const ushort cmsk_WhiteSpaces = 1 << 2;
        const ushort cmsk_Spaces = 1 << 3;
        const ushort cmsk_WordsElements = 1 << 4;
        const ushort cmsk_WordsFirstElements = 1 << 5;
        const ushort cmsk_CR_or_LF = 1 << 6;
        const ushort cmsk_URLFirstChar = 1 << 7;
        const ushort cmsk_URLValidChar = 1 << 8;
        const ushort cmsk_URLUserNameValidChar = 1 << 9;
        const ushort cmsk_XML10ValidChar = 1 << 10;
        #endregion
        #region control codes
        /// <summary>
        /// Each char constant is paired with a ushort of the same code, for code that compares raw
        /// numeric values.
        /// </summary>
        public const char CR = '\r';
        public const ushort _CR = CR;
        public const char LF = '\n';
        public const ushort _LF = LF;
        public const char ParagraphSeparator = '\u2029';
        public const ushort _ParagraphSeparator = ParagraphSeparator;
        public const char CharNull = '\0';
        public const ushort _CharNull = CharNull;
        public const char Tab = '\t';
        public const ushort _Tab = Tab;
        public const char LineSeparator = '\u2028';
        public const ushort _LineSeparator = LineSeparator;
        public const char Space = ' ';
        public const ushort _Space = Space;
        public const char TripleDot = '…';
        public const ushort _TripleDot = TripleDot;
        public const string CRLF = "\r\n";
        public const char UTF16Mark = '\uFFFE';
        public const ushort _UTF16Mark = UTF16Mark;
        #endregion
        #region RLE constants
        /// <summary>
        /// In the uint RLE format, a word whose top 16 bits equal the prefix marks a run, and its
        /// low 16 bits hold the count, at most 0xFFFF.
        /// </summary>
        internal const uint uintRLEPrefix = 0xCCCC0000;
        internal const uint uintRLEPrefixMask = 0xFFFF0000;
        internal const uint uintRLECountPartMask = 0x0000FFFF;
        internal const uint uintRLEMaxCounter = 0x0000FFFF;
        /// <summary>
        /// In the byte RLE format, a byte whose top two bits are 01 marks a run, and its low six
        /// bits hold the count, at most 63.
        /// </summary>
        internal const byte RLEPrefix = 0x40;
        internal const byte RLEPrefixMask = 0xC0;
        internal const byte RLECountPartMask = 0x3F;
        internal const byte RLEMaxCounter = 0x3F;
        #endregion
        #region public interface control char sets functions
        /// <summary>
        /// Every predicate indexes the table directly by the char's code, so any char value is in
        /// range and no bounds check is needed.
        /// </summary>
        public static bool IsSentenceTerminator(char c) { return (TextUtilites.symbols[c] & cmsk_SentenceTerminate) != 0; }
        public static bool IsNotSentenceTerminator(char c) { return (TextUtilites.symbols[c] & cmsk_SentenceTerminate) == 0; }
        public static bool IsParagraphTerminator(char c) { return (TextUtilites.symbols[c] & cmsk_ParagraphTerminate) != 0; }
        public static bool IsNotParagraphTerminator(char c) { return (TextUtilites.symbols[c] & cmsk_ParagraphTerminate) == 0; }
        public static bool IsWhiteSpace(char c) { return (TextUtilites.symbols[c] & cmsk_WhiteSpaces) != 0; }
        public static bool IsNotWhiteSpace(char c) { return (TextUtilites.symbols[c] & cmsk_WhiteSpaces) == 0; }
        public static bool IsSpace(char c) { return (TextUtilites.symbols[c] & cmsk_Spaces) != 0; }
        public static bool IsNotSpace(char c) { return (TextUtilites.symbols[c] & cmsk_Spaces) == 0; }
        public static bool IsWordsElement(char c) { return (TextUtilites.symbols[c] & cmsk_WordsElements) != 0; }
        public static bool IsNotWordsElement(char c) { return (TextUtilites.symbols[c] & cmsk_WordsElements) == 0; }
        public static bool IsWordsFirstElement(char c) { return (TextUtilites.symbols[c] & cmsk_WordsFirstElements) != 0; }
        public static bool IsNotWordsFirstElement(char c) { return (TextUtilites.symbols[c] & cmsk_WordsFirstElements) == 0; }
        public static bool IsCRorLF(char c) { return (TextUtilites.symbols[c] & cmsk_CR_or_LF) != 0; }
        public static bool IsNotCRorLF(char c) { return (TextUtilites.symbols[c] & cmsk_CR_or_LF) == 0; }
        public static bool IsURLFirstChar(char c) { return (TextUtilites.symbols[c] & cmsk_URLFirstChar) != 0; }
        public static bool IsNotURLFirstChar(char c) { return (TextUtilites.symbols[c] & cmsk_URLFirstChar) == 0; }
        public static bool IsURLValidChar(char c) { return (TextUtilites.symbols[c] & cmsk_URLValidChar) != 0; }
        public static bool IsNotUrlValidChar(char c) { return (TextUtilites.symbols[c] & cmsk_URLValidChar) == 0; }
        public static bool IsURLUserNameValidChar(char c) { return (TextUtilites.symbols[c] & cmsk_URLUserNameValidChar) != 0; }
        public static bool IsNotUrlUserNameValidChar(char c) { return (TextUtilites.symbols[c] & cmsk_URLUserNameValidChar) == 0; }
        public static bool IsXML10ValidChar(char c) { return (TextUtilites.symbols[c] & cmsk_XML10ValidChar) != 0; }
        public static bool IsNotXML10ValidChar(char c) { return (TextUtilites.symbols[c] & cmsk_XML10ValidChar) == 0; }
        #endregion
        #region internal control char sets functions
        /// <summary>
        /// These setters only OR bits in, so a char can gain classes from several calls but never
        /// loses one.
        /// </summary>
        private static void SetBitForChar(int charCode, ushort mask) { TextUtilites.symbols[charCode] |= mask; }
        private static void SetBitForChars(ushort mask, string chars)
        {
            foreach(char c in chars)
                TextUtilites.symbols[c] |= mask;
        }
        /// <summary>
        /// Both bounds are inclusive; for example 0x20 to 0xD7FF marks 55264 code units.
        /// </summary>
        private static void SetBitInDiapasone(ushort mask, int firstChar, int lastChar)
        {
            for (int c = firstChar; c <= lastChar; c++)            
                TextUtilites.symbols[c] |= mask;            
        }

        /// <summary>
        /// One entry for each of the 65536 UTF-16 code units, indexed by code; it is created and
        /// filled only in the static constructor.
        /// </summary>
        private static ushort[] symbols;
        private static void FillSymbolsArray()
        {
            // Clears each entry, then marks letters and digits as both word elements and
            // word-first elements, so a word may start with either.
            for (int i = 0; i < 64*1024 ; i++) // 65536
            {
                TextUtilites.symbols[i] = 0;
                if (char.IsLetterOrDigit((char)i))
                    SetBitForChar(i, cmsk_WordsElements | cmsk_WordsFirstElements);
            }

            // A hyphen or apostrophe may appear inside a word but may not start one, because only
            // the word-element bit is set.
            SetBitForChar('-', cmsk_WordsElements);
            SetBitForChar('\'', cmsk_WordsElements);
                   
            // The ellipsis character counts as a sentence end, like a period.
            SetBitForChar('.', cmsk_SentenceTerminate);
            SetBitForChar('!', cmsk_SentenceTerminate);
            SetBitForChar('?', cmsk_SentenceTerminate);
            SetBitForChar('…', cmsk_SentenceTerminate);                                        

            // CR, LF and U+2029 end paragraphs; the reflow code tells single line breaks from
            // paragraph breaks by how many of these appear in a row.
            SetBitForChar('\n', cmsk_ParagraphTerminate);
            SetBitForChar('\r', cmsk_ParagraphTerminate);
            SetBitForChar(ParagraphSeparator, cmsk_ParagraphTerminate);

            SetBitForChar('\t', cmsk_WhiteSpaces);
            SetBitForChar(' ', cmsk_WhiteSpaces);

            // The Spaces class is wider than WhiteSpaces: it also holds CR, LF and the line and
            // paragraph separators, which lets the reflow code trim line ends with one test.
            SetBitForChar('\t', cmsk_Spaces);
            SetBitForChar(' ', cmsk_Spaces);
            SetBitForChar('\n', cmsk_Spaces);
            SetBitForChar('\r', cmsk_Spaces);

            SetBitForChar(ParagraphSeparator, cmsk_Spaces);
            SetBitForChar(LineSeparator, cmsk_Spaces);

            SetBitForChar('\n', cmsk_CR_or_LF);
            SetBitForChar('\r', cmsk_CR_or_LF);

            // URL's
            SetBitForChar('H', cmsk_URLFirstChar);
            // Only these eight letters are marked as possible first characters of a URL.
            SetBitForChar('h', cmsk_URLFirstChar);
            SetBitForChar('F', cmsk_URLFirstChar);
            SetBitForChar('f', cmsk_URLFirstChar);
            SetBitForChar('M', cmsk_URLFirstChar);
            SetBitForChar('m', cmsk_URLFirstChar);
            SetBitForChar('W', cmsk_URLFirstChar);
            SetBitForChar('w', cmsk_URLFirstChar);
            
            // The path set adds punctuation to ASCII letters and digits; the plus sign appears
            // twice, which is harmless because the bit is ORed.
            SetBitForChars(cmsk_URLValidChar, "abcdefghijklmnopqrstuvwxyz");
            SetBitForChars(cmsk_URLValidChar, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            SetBitForChars(cmsk_URLValidChar, "0123456789");
            SetBitForChars(cmsk_URLValidChar, "+-.;?:@&=+%/\\");
            SetBitForChars(cmsk_URLValidChar, "(),$_!");

            // User names allow only ASCII letters, digits, hyphen, dot and underscore.
            SetBitForChars(cmsk_URLUserNameValidChar, "abcdefghijklmnopqrstuvwxyz");
            SetBitForChars(cmsk_URLUserNameValidChar, "ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            SetBitForChars(cmsk_URLUserNameValidChar, "0123456789");
            SetBitForChars(cmsk_URLUserNameValidChar, "-._");
            
            // XML valid characters
            // Char	   ::=   	#x9 | #xA | #xD | [#x20-#xD7FF] | [#xE000-#xFFFD] | [#x10000-#x10FFFF]
            SetBitForChars(cmsk_XML10ValidChar, "\x09\x0A\x0D");
            // Surrogate code units 0xD800 to 0xDFFF and the values 0xFFFE and 0xFFFF stay
            // unmarked; supplementary characters are accepted only as whole surrogate pairs by
            // ReplaceXML10InvalidChars.
            SetBitInDiapasone(cmsk_XML10ValidChar, 0x20, 0xD7FF);//([chStart], [chEnd])
            SetBitInDiapasone(cmsk_XML10ValidChar, 0xE000, 0xFFFD);//([chStart], [chEnd])

        }
        #endregion
        /// <summary>
        /// Allocates and fills the class table once, before any predicate or scanner can read it.
        /// </summary>
        static TextUtilites()
        {
            TextUtilites.symbols = new ushort[64*1024];// 65536

            TextUtilites.FillSymbolsArray();          
        }
        #region public functions
        public static string ReplaceXML10InvalidChars(string text, char replaceChar)
        {
             if (TextUtilites.IsNotXML10ValidChar(replaceChar))
                 throw new System.ArgumentException(
                     "Passed char with code #" + (int)replaceChar + "# is not valid char");

            // The builder starts as a copy of the text, and only positions found invalid are
            // overwritten, so the length never changes.
            StringBuilder sb = new StringBuilder(text);
            // A valid surrogate pair is skipped as a unit; a lone surrogate has no XML bit in the
            // table and is replaced.
            for (int i = 0; i < text.Length; i++)
                if (char.IsSurrogatePair(text, i))
                    i++; // a surrogate pair: [#x10000-#x10FFFF], valid
                else if (TextUtilites.IsNotXML10ValidChar(text[i]))
                    sb[i] = replaceChar;
            return sb.ToString();
        }

        /// <summary>
        /// Reads a UTF-16 file: bytes FF FE select little-endian, FE FF select big-endian, and in
        /// both cases the two mark bytes are skipped.
        /// </summary>
        public static string UFileToString(string fileName)
        {
            byte[] fileAsBytes = FileToBytes(fileName);
            int len = fileAsBytes.Length;
            // Files of zero or one byte cannot hold a mark and go straight to the little-endian
            // fallback.
            if (len > 1)
            {
                if (fileAsBytes[0] == 0xFF && fileAsBytes[1] == 0xFE)
                {
                    UnicodeEncoding ue = new UnicodeEncoding(false, true);
                    return ue.GetString(fileAsBytes, 2, len - 2);
                }
                else if (fileAsBytes[0] == 0xFE && fileAsBytes[1] == 0xFF)
                {
                    UnicodeEncoding ue = new UnicodeEncoding(true, true);
                    return ue.GetString(fileAsBytes, 2, len - 2);
                }
            }
            // Without a mark the bytes are taken as little-endian UTF-16.
            UnicodeEncoding ue2 = new UnicodeEncoding(false, true);
            return ue2.GetString(fileAsBytes);
        }
        /// <summary>
        /// Same mark detection as UFileToString, but a file without a mark is decoded through the
        /// system ANSI code page instead of as UTF-16.
        /// </summary>
        public static string FileToString(string fileName) 
        {
            byte[] fileAsBytes = FileToBytes(fileName);
            int len = fileAsBytes.Length;

            if (len > 1)
            {
                if (fileAsBytes[0] == 0xFF && fileAsBytes[1] == 0xFE)
                {
                    UnicodeEncoding ue = new UnicodeEncoding(false, true);
                    return ue.GetString(fileAsBytes, 2, len - 2);
                }
                else if (fileAsBytes[0] == 0xFE && fileAsBytes[1] == 0xFF)
                {
                    UnicodeEncoding ue = new UnicodeEncoding(true, true);
                    return ue.GetString(fileAsBytes, 2, len - 2);
                }
            }
            // Any file without a UTF-16 mark, including an empty one, is handed to AnsiToUnicode.
            return AnsiToUnicode(fileAsBytes);
        }
        /// <summary>
        /// Loads the whole file into one array sized from the stream length; the finally block
        /// closes the stream even when reading throws.
        /// </summary>
        public static byte[] FileToBytes(string fileName) 
        { 
			FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			try
			{
				// The long length is cast to int, so the whole file must fit in a single byte
				// array.
				int len = (int) fs.Length;
				byte[] bytes = new byte[len];
				fs.Read(bytes, 0, len);
				return bytes;
			}
			finally
			{
				fs.Close();
			}			
		}
		
        /// <summary>
        /// Creates or truncates the file and writes the text converted to the ANSI code page, with
        /// no mark.
        /// </summary>
        public static void StringToANSIFile(string fileName, string text) 
        {
            FileStream fs = new FileStream(fileName, FileMode.Create);
            try
            {
                byte[] bytes = UnicodeToAnsi(text);
                fs.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Defaults to little-endian UTF-16 preceded by the FF FE mark, which is the layout
        /// UFileToString and FileToString detect.
        /// </summary>
        public static void StringToFile(string fileName, string text)
        {
            StringToFile(fileName, text, true, true);
        }

        /// <summary>
        /// The encoder is built without a preamble, so the mark bytes written below are the only
        /// mark in the file, and they are written in the order that matches the chosen byte order.
        /// </summary>
        public static void StringToFile(string fileName, string text, bool littleEndian, bool writeFFFEmark)
        {
            FileStream fs = new FileStream(fileName, FileMode.Create);
            try
            {
                // UnicodeEncoding takes a bigEndian flag, hence the negation of littleEndian.
                UnicodeEncoding ue = new UnicodeEncoding(!littleEndian, false);
                if (writeFFFEmark)
                    if (littleEndian)
                    {
                        fs.WriteByte(0xFF);
                        fs.WriteByte(0xFE);
                    }
                    else
                    {
                        fs.WriteByte(0xFE);
                        fs.WriteByte(0xFF);
                    }
                byte[] bytes = ue.GetBytes(text);
                fs.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                fs.Close();
            }
        }
        public static void BytesToFile(string fileName, byte[] data)
        {
            FileStream fs = new FileStream(fileName, FileMode.Create);
            try
            {
                fs.Write(data, 0, data.Length);
            }
            finally
            {
                fs.Close();
            }
		}
		/// <summary>
		/// Treats text as hard-wrapped when more than half of its non-blank lines are 59 to 80
		/// characters long, the width of a fixed text screen.
		/// </summary>
		public static bool TextIsDOSFormatted(Char[] text) 
		{
            #region check text format		
            bool res = false;
			int pTextEnd = text.Length;
			if( pTextEnd == 0 ) return res;
			int	NumberOfParagraph = 0, CountParagrafShortThanWidthOfDisplay = 0 , p = 0;
			while( p < pTextEnd )
			{
				// Skips the terminators left by the previous line; a CR LF pair therefore ends a
				// line just as a single LF does.
				for(; ( p < pTextEnd ) && ( ( symbols[text[p]] & cmsk_ParagraphTerminate ) != 0 ); ++p) ;
				// The line start is recorded before leading whitespace is skipped, so indentation
				// counts toward the line's length.
				int pPrBegin = p;
				for(; ( p < pTextEnd ) && ( ( symbols[text[p]] & cmsk_WhiteSpaces ) != 0 ); ++p) ;
				if( p == pTextEnd ) break;
				// A line holding only whitespace ends at a terminator and is neither counted nor
				// measured.
				if( ( symbols[text[p]] & cmsk_ParagraphTerminate ) != 0 ) continue;
				//Paragraph
				for(; ( p < pTextEnd ) && ( ( symbols[text[p]] & cmsk_ParagraphTerminate ) == 0 ); ++p) ;
				// The length runs from the recorded start to the next terminator or the end of the
				// text.
				int LengthOfParagraph = p - pPrBegin;
				if( LengthOfParagraph != 0 )
				{
					++NumberOfParagraph;
					// Both bounds are exclusive, so lengths 59 through 80 qualify.
					if( (LengthOfParagraph < 81) && ( LengthOfParagraph > 58 ) )
						++CountParagrafShortThanWidthOfDisplay;
				}
			}
			// Needs a strict majority: with 5 lines and 3 qualifying, 3 > 2 gives true; with 4
			// lines and 2 qualifying, 2 > 2 gives false.
			res = CountParagrafShortThanWidthOfDisplay > (NumberOfParagraph >> 1);
			return res;
            #endregion
        }
        /// <summary>
        /// String overload with the same scan and the same result as the char array version.
        /// </summary>
        public static bool TextIsDOSFormatted(string text)
        {
            #region check text format		
            bool res = false;
            int pTextEnd = text.Length;
            if (pTextEnd == 0) return res;
            int NumberOfParagraph = 0, CountParagrafShortThanWidthOfDisplay = 0, p = 0;
            while (p < pTextEnd)
            {
                for (; (p < pTextEnd) && ((symbols[text[p]] & cmsk_ParagraphTerminate) != 0); ++p) ;
                int pPrBegin = p;
                for (; (p < pTextEnd) && ((symbols[text[p]] & cmsk_WhiteSpaces) != 0); ++p) ;
                if (p == pTextEnd) break;
                if ((symbols[text[p]] & cmsk_ParagraphTerminate) != 0) continue;
                //Paragraph
                for (; (p < pTextEnd) && ((symbols[text[p]] & cmsk_ParagraphTerminate) == 0); ++p) ;
                int LengthOfParagraph = p - pPrBegin;
                if (LengthOfParagraph != 0)
                {
                    ++NumberOfParagraph;
                    if ((LengthOfParagraph < 81) && (LengthOfParagraph > 58))
                        ++CountParagrafShortThanWidthOfDisplay;
                }
            }
            res = CountParagrafShortThanWidthOfDisplay > (NumberOfParagraph >> 1);
            return res;
            #endregion
        }
        /// <summary>
        /// Gives the output buffer size for RemoveDOSFormatting: every line after the first follows
        /// at least one terminator and gains at most two chars (CR LF), so one extra slot per
        /// terminator is always enough.
        /// </summary>
        private static int MaxLengthOfText(char[] text)
        {
            int textlen = text.Length;
            int resultlenmax = textlen;
            for (int i = 0; i<textlen; i++)
                if ((symbols[text[i]] & cmsk_ParagraphTerminate) != 0)
                    resultlenmax++;
            return resultlenmax;
        }
        /// <summary>
        /// Copies source[start..end], both ends inclusive, keeping only the first whitespace char
        /// of each run; because the flag starts false, leading whitespace is dropped.
        /// </summary>
        private static void CopyLineDeletingRepeatedSpaces(char[] source, ref char[] buffer, int textOfLineStart, int textOfLineEnd,
            ref int outPos)
        {
            // Holds whether the last char seen was not whitespace; a whitespace char is copied
            // only when this is true.
            bool prevNotSpace = false;
            for(int p = textOfLineStart; p <= textOfLineEnd; p++)
                if((symbols[source[p]] & cmsk_WhiteSpaces) != 0)
                {
                    if (prevNotSpace)
                    {
                        buffer[outPos] = source[p];
                        outPos++;
                    }
                    prevNotSpace = false;
                }
                else
                {
                    buffer[outPos] = source[p];
                    outPos++;
                    prevNotSpace = true;
                }
        }
        /// <summary>
        /// Begins a new output paragraph with CR LF, except for the very first line, so the output
        /// neither starts with a break nor ends with one.
        /// </summary>
        private static void CopyCurrentLineAsParagraphStart(char[] source, ref char[] buffer, int textOfLineStart, int textOfLineEnd,
            ref int outPos, bool firstLineFl)
        {
            if (firstLineFl != true)
            {
                buffer[outPos] = CR; outPos++;
                buffer[outPos] = LF; outPos++;
            }
            CopyLineDeletingRepeatedSpaces(source, ref buffer, textOfLineStart, textOfLineEnd, ref outPos);
        }
        /// <summary>
        /// Joins a line to the paragraph before it with one space, or with nothing when the output
        /// ends in a letter followed by a hyphen.
        /// </summary>
        private static void CopyCurrentLineAsParagraphProlongation(char[] source, ref char[] buffer, int textOfLineStart, int textOfLineEnd,
            ref int outPos)
        {
            // Removes a word-break hyphen: "exam-" followed by "ple" becomes "example"; the letter
            // check keeps a hyphen that follows a digit or space.
            if ((outPos > 2) && (buffer[outPos-1] == '-') && char.IsLetter(buffer[outPos-2]))
                outPos--;
            else
            {
                buffer[outPos] = Space; outPos++;
            }
            CopyLineDeletingRepeatedSpaces(source, ref buffer, textOfLineStart, textOfLineEnd, ref outPos);
        }
        /// <summary>
        /// Returns the input array itself when the text does not look hard-wrapped; otherwise it
        /// rebuilds the text with paragraphs separated by CR LF and the lines inside each paragraph
        /// joined by spaces.
        /// </summary>
        public static char[] RemoveDOSFormatting(char[] text)
        {
            if (TextIsDOSFormatted(text) != true)
                return text;

            // Output is written into this oversized buffer and trimmed to its final length at the
            // end.
            char[] outBuffer = new char[MaxLengthOfText(text)];
            int outBufferPos = 0;
                
            int pTextEnd = text.Length, p = 0, pLStart, pLBegin, pEnd;
            bool needCopyAsParagraphStart = true, firstLineFl = true; 
            while(p < pTextEnd)
            {
                #region get first char of line and paragraph terminators count
                // Counts the terminators in front of the line so a break between paragraphs can be
                // told from a simple line break.
                int prTrCount = 0;
                while ((p < pTextEnd) && ((symbols[text[p]] & cmsk_ParagraphTerminate) != 0))
                {
                    p++; prTrCount++;                                        
                }
                // A blank line starts a new paragraph: three or more terminators, U+2029 among the
                // last two, or two equal ones such as "\n\n". A lone "\r\n" counts as a plain line
                // break.
                if (prTrCount > 1)
                {
                    char ch1 = text[p-1];
                    char ch2 = text[p-2];
                    // The flag is only ever set here, never cleared; it is cleared after a line
                    // has been copied.
                    if (prTrCount > 2 || (ch1 == ParagraphSeparator) || (ch2 == ParagraphSeparator) || (ch1 == ch2))
                        needCopyAsParagraphStart = true;
                }
                if (p >= pTextEnd) break;
                pLStart = p;
                #endregion
                #region skip whitespaces
                for (; ((p < pTextEnd) && ((symbols[text[p]] & cmsk_WhiteSpaces) != 0)); p++) ;
                #endregion
                #region get indexes of current line begin, end and terminator - to (result - 1)
                pLBegin = p;
                // p stops on the next terminator or at the end of the text.
                for (; ((p < pTextEnd) && ((symbols[text[p]] & cmsk_ParagraphTerminate) == 0)); p++) ;
                pEnd = p; // p - текущий указатель на последний символ
                if (pEnd >= pTextEnd) pEnd--;
                // Trims trailing chars of the Spaces class backward, but not past the line start,
                // so pEnd lands on the last visible char.
                for (; (pEnd > pLStart) && ((symbols[text[pEnd]] & cmsk_Spaces) != 0); pEnd--) ;
                #endregion
                #region end of text
                // A line with nothing visible acts as a paragraph break: it sets the flag and
                // copies nothing.
                if ((pEnd < pLBegin) || ((symbols[text[pEnd]] & cmsk_Spaces) != 0))
                {
                    needCopyAsParagraphStart = true;                    
                    continue;
                }
                #endregion
                #region copy line to output buffer
                // An indented line, one whose first char is whitespace, also starts a new
                // paragraph.
                if (needCopyAsParagraphStart || ((symbols[text[pLStart]] & cmsk_WhiteSpaces) != 0)) // начинается с пробела
                    CopyCurrentLineAsParagraphStart(text, ref outBuffer, pLBegin, pEnd, ref outBufferPos, firstLineFl);
                else
                    CopyCurrentLineAsParagraphProlongation(text, ref outBuffer, pLBegin, pEnd, ref outBufferPos);
                // Clearing both flags here means the next line is joined to this one unless a
                // blank line or indentation comes before it.
                needCopyAsParagraphStart = false;
                firstLineFl = false;
                #endregion
            }
            // Trims the buffer to the chars actually written.
            char[] outRes = new char[outBufferPos];
            Array.Copy(outBuffer, 0, outRes, 0, outBufferPos);
            return outRes;
		}
		/// <summary>
		/// Converts to a char array, reflows it, and wraps the result in a new string.
		/// </summary>
		public static string RemoveDOSFormatting(string text)
		{
			return new string(TextUtilites.RemoveDOSFormatting(text.ToCharArray()));
		}

        /// <summary>
        /// Collapses runs of the space char ' ' into one space, working in place on a copy of the
        /// chars; tabs are left as they are, so "a   b" becomes "a b".
        /// </summary>
        public static string DeleteSpaceRepetitions(string text)
        {
            char[] charBuffer = text.ToCharArray();
            int inPos = 0, outPos = 0;
            int textLength = charBuffer.Length;

            for (; inPos < textLength;)
            {
                bool wasSpace = (charBuffer[inPos] == Space);
                charBuffer[outPos] = charBuffer[inPos];
                outPos++; inPos++;

                // After a space has been copied, any further spaces are skipped, and copying
                // resumes at the next non-space char.
                if (wasSpace)                
                    for (;;)
                    {
                        if (inPos >= textLength || charBuffer[inPos] != Space)                        
                            break;
                        inPos++;
                        if (inPos >= textLength)
                            break;
                    }                
            }
            return new string(charBuffer, 0, outPos);
        }

        #endregion
        #region converters
        /// <summary>
        /// Win32 conversion routines, called with the system ANSI code page (CP_ACP) and no flags.
        /// </summary>
        [DllImport("kernel32.dll")]
        unsafe private static extern int MultiByteToWideChar(uint codePage, ushort dwFlags,
            void* pMultiByteStr, int cchMultiByte,
            void* lpWideCharStr, int cchWideChar);
        [DllImport("kernel32.dll")]
        unsafe private static extern int WideCharToMultiByte(uint codePage, ushort dwFlags,
            void* lpWideCharStr, int cchWideChar,
            void* lpMultiByteStr, int cchMultiByte,
            void* lpDefaultChar, bool* lpUsedDefaultChar);

        private const uint CP_ACP = 0;   // default to ANSI code page

		
		/// <summary>
		/// Decodes bytes in the ANSI code page; an empty input returns "" without calling Win32.
		/// </summary>
		unsafe public static string AnsiToUnicode(byte[] ansiString)
        {
            if (ansiString.Length > 0)
            {
                // Allows one UTF-16 unit per input byte; the string is cut to the count the call
                // returns, so a call that fails and returns 0 gives "".
                char[] uniStringBuffer = new char[ansiString.Length];
                int written;

                fixed (byte* ansiBuf = ansiString)
                fixed (char* uniBuf = uniStringBuffer)
                    written = TextUtilites.MultiByteToWideChar(
                          TextUtilites.CP_ACP,
                          0,
                          ansiBuf,
                          ansiString.Length,
                          uniBuf,
                          uniStringBuffer.Length);
                // Only the written prefix of the buffer becomes the string.
                return new string(uniStringBuffer, 0, written);
            }
            else
                return "";
        }
        /// <summary>
        /// Encodes to the ANSI code page; an empty string returns an empty array without calling
        /// Win32.
        /// </summary>
        unsafe public static byte[] UnicodeToAnsi(string unicodeString)
        {
            if (unicodeString.Length > 0)
            {
                // The ANSI code page may take more than one byte a character (double-byte code pages, UTF-8).
                byte[] resBuffer = new byte[Encoding.Default.GetMaxByteCount(unicodeString.Length)];
                int written;

                fixed (byte* resBuf = resBuffer)
                fixed (char* uniBuf = unicodeString)
                    written = TextUtilites.WideCharToMultiByte(
                          TextUtilites.CP_ACP,
                          0,
                          uniBuf,
                          unicodeString.Length,
                          resBuf,
                          resBuffer.Length,
                          null,
                          null);                
                // Shrinks the buffer to the bytes actually produced; a call that fails and returns
                // 0 leaves an empty array.
                Array.Resize(ref resBuffer, written);
                return resBuffer;
            }
            else
                return new byte[0];
        }
		/// <summary>
		/// Copies each uint into 4 bytes in the machine's in-memory byte order; a null or empty
		/// input returns an empty array.
		/// </summary>
		unsafe public static byte[] UIntArToByteAr(uint[] sourceAr)
		{
            if ((sourceAr != null) && (sourceAr.Length > 0))
			{				
				byte[] resBuf = new byte[sourceAr.Length*4];
				fixed( byte* p_resBuf = resBuf)
				fixed( uint* p_arBuf = sourceAr)
				{
					uint* p_u = (uint*)p_resBuf, p_arBuf1 = p_arBuf;
					for(int n = sourceAr.Length - 1; n >= 0; n--, p_u++, p_arBuf1++)
						*p_u = *p_arBuf1;
				}
				return resBuf;
			}
			else
				return new byte[0];
		}
        /// <summary>
        /// Reverse of UIntArToByteAr; the length is divided by 4 with truncation, so 6 input bytes
        /// give one uint and the last 2 bytes are ignored.
        /// </summary>
        unsafe public static uint[] ByteArToUIntAr(byte[] sourceAr)
        {
            if ((sourceAr != null) && (sourceAr.Length > 0))
            {
                // An input shorter than 4 bytes gives an empty result.
                uint[] resBuf = new uint[sourceAr.Length / 4];
                fixed (byte* p_arBuf = sourceAr)
                fixed (uint* p_resBuf = resBuf)
                {
                    uint* p_u = p_resBuf;
                    uint* p_arBuf1 = (uint*)p_arBuf;
                    for (int n = resBuf.Length - 1; n >= 0; n--, p_u++, p_arBuf1++)
                        *p_u = *p_arBuf1;
                }
                return resBuf;
            }
            else
                return new uint[0];
        }
#endregion
#region RLE
        #region uints
        /// <summary>
        /// Output word 0 holds the element count, followed by records: a single value is stored as
        /// itself, and a run is stored as prefix|count followed by the value. For example {5,5,5,7}
        /// gives {4, 0xCCCC0003, 5, 7}.
        /// </summary>
        public static uint[] RLEEncode(uint[] source)
		{
			if( (source != null) && (source.Length > 0))
			{
				uint count = 0;  
				uint len = (uint)source.Length;
				// Worst case is two words per element plus the header, since a single value that
				// looks like a prefix also takes two words.
				uint[] resTemp = new uint[ len * 2 + 1 ];
				resTemp[0] = len;
				int j = 1;
				for(int i = 0; i < len; )
				{
					count=1; // count repetition
					uint cur = source[i++];
					// Extends the run while the value repeats, stopping at 0xFFFF so the count
					// fits in the low half-word; longer runs continue as a new record.
					for(;( count < uintRLEMaxCounter ) && ( i < len );++count, ++i)					
						if(cur != source[i]) break;
					// A single value whose top half equals 0xCCCC is stored as a run of one, so
					// the decoder never mistakes it for a prefix.
					if( ( count == 1) && ( ( cur & uintRLEPrefixMask ) != uintRLEPrefix ) )
						resTemp[j++] = cur;
					else
					{
						resTemp[j++] = uintRLEPrefix | count;
						resTemp[j++] = cur;
					}		
					
				}	
				uint[] res = new uint[j];
				Array.Copy(resTemp, res, j);
				return res;
			}
			else
				return new uint[0];
		}

		/// <summary>
		/// Reverses RLEEncode for uints: word 0 gives the output size, and each prefix word is
		/// followed by the value it repeats. Decoding {4, 0xCCCC0003, 5, 7} gives {5,5,5,7}.
		/// </summary>
		public static uint[] RLEDecode(uint[] source)
		{
			if( (source != null) && (source.Length > 0))
			{
				// The size comes from the header written by the encoder.
				uint[] res = new uint[(int)source[0]];
				uint len = (uint)source.Length;
				uint i = 1, j = 0;
				while( i < len )
				{
					uint cur = source[i++];
					if( (cur & uintRLEPrefixMask) == uintRLEPrefix)
					{
						uint count = cur & uintRLECountPartMask;
						// A run that would overflow the output, or a prefix with no value word
						// after it, throws IOException.
						if( (count + j > res.Length) || (i >= len) )
							throw new System.IO.IOException("RLE sequence error");
						cur = source[i++];
						for(uint k = 0; k < count; ++k) res[j++] = cur;
					}
					else res[j++] = cur;
				}
                // The input must fill the output exactly and be used up exactly; any other shape
                // is reported as a corrupt sequence.
                if ((j != res.Length) || i != len)
                    throw new System.IO.IOException("RLE sequence error");
                return res;
			}
			else
				return new uint[0];
		}
        #endregion
        #region bytes
        /// <summary>
        /// Byte version of the RLE format: a 4-byte little-endian length, then records. A run is
        /// stored as 0x40|count followed by the value, with counts up to 63, and a single byte
        /// whose top bits are 01 is stored as a run of one; for example {0x41} gives header 1,0,0,0
        /// then 0x41,0x41.
        /// </summary>
        public static byte[] RLEEncode(byte[] source)
        {
            if ((source != null) && (source.Length > 0))
            {
                byte count = 0;
                uint len = (uint)source.Length;
                // Two bytes per input byte in the worst case, plus 4 for the header.
                byte[] resTemp = new byte[len * 2 + 4];
                // The length is written low byte first, whatever the machine's byte order.
                resTemp[0] = (byte)(len & 0xFF); resTemp[1] = (byte)((len >> 8) & 0xFF);
                resTemp[2] = (byte)((len >> 16) & 0xFF); resTemp[3] = (byte)((len >> 24) & 0xFF);

                int j = 4;
                for (int i = 0; i < len; )
                {
                    count = 1; // count repetition
                    byte cur = source[i++];
                    // Runs stop at 63, the largest count that fits in the six-bit count field.
                    for (; (count < RLEMaxCounter) && (i < len); ++count, ++i)
                        if (cur != source[i]) break;
                    // Any byte from 0x40 to 0x7F would look like a prefix, so even a single one is
                    // written as a counted record.
                    if ((count == 1) && ((cur & RLEPrefixMask) != RLEPrefix))
                        resTemp[j++] = cur;
                    else
                    {
                        resTemp[j++] = (byte)(RLEPrefix | count);
                        resTemp[j++] = cur;
                    }

                }
                byte[] res = new byte[j];
                Array.Copy(resTemp, res, j);
                return res;
            }
            else
                return new byte[0];
        }

        /// <summary>
        /// Reverses the byte RLEEncode: it reads the little-endian length header, expands prefix
        /// records, and copies literal bytes.
        /// </summary>
        public static byte[] RLEDecode(byte[] source)
        {
            if ((source != null) && (source.Length > 0))
            {
                // Rebuilds the length from the four header bytes, lowest first, matching the
                // encoder.
                byte[] res = new byte[source[0] + (source[1] << 8) + (source[2] << 16) + (source[3] << 24)];
                uint len = (uint)source.Length;
                uint i = 4, j = 0;
                while (i < len)
                {
                    byte cur = source[i++];
                    if ((cur & RLEPrefixMask) == RLEPrefix)
                    {
                        byte count = (byte)(cur & RLECountPartMask);
                        if ((count + j > res.Length) || (i >= len))
                            throw new System.IO.IOException("RLE sequence error");
                        cur = source[i++];
                        for (int k = 0; k < count; ++k) res[j++] = cur;
                    }
                    else res[j++] = cur;
                }
                // As in the uint decoder, both the output and the input must be consumed exactly,
                // otherwise IOException.
                if ((j != res.Length) || i != len)
                    throw new System.IO.IOException("RLE sequence error");
                return res;
            }
            else
                return new byte[0];
        }
        #endregion
        #endregion
        #region different conversions
        #region interleaving
        /// <summary>
        /// Splits the 4-byte groups of the input into byte planes: with 8 bytes a0..a3 b0..b3 the
        /// result is a0 b0 a1 b1 a2 b2 a3 b3, all first bytes before all second bytes, and so on.
        /// The length must be a multiple of 4.
        /// </summary>
        public static byte[] StripIntArByBytes(byte[] intAr)
        {
            int numOfBytes = intAr.Length;
            if ((numOfBytes & 3) != 0)
                throw new System.ArgumentException("Source array size must be divisible to 4", "intAr");
            byte[] res = new byte[intAr.Length];
            // groupLength is both the number of 4-byte groups and the length of each output plane.
            int groupLength = (numOfBytes >> 2);
            for(int i = 0; i < groupLength; i++)
                for(int j = 0; j < 4; j++)
                    res[i+groupLength*j] = intAr[i*4+j];
            return res;
        }

        /// <summary>
        /// Same plane layout as the byte array overload, taking each int's bytes in its in-memory
        /// order; a null or empty input returns an empty array.
        /// </summary>
        unsafe public static byte[] StripIntArByBytes(int[] intAr)
        {
            if ((intAr == null) || (intAr.Length == 0))
                return new byte[0];
            byte[] res = new byte[intAr.Length * 4];
            int groupLength = intAr.Length;
            fixed (int* p_intAr = intAr)
            {
                byte* p_intArAsBytes = (byte*)p_intAr;    
                for (int i = 0; i < groupLength; i++)
                    for (int j = 0; j < 4; j++)
                        res[i + groupLength * j] = p_intArAsBytes[i * 4 + j];
            }
            return res;
        }

        /// <summary>
        /// Two-plane version for 2-byte groups: a0 a1 b0 b1 becomes a0 b0 a1 b1; the length must be
        /// even.
        /// </summary>
        public static byte[] StripShortArByBytes(byte[] shortAr)
        {
            int numOfBytes = shortAr.Length;
            if ((numOfBytes & 1) != 0)
                throw new System.ArgumentException("Source array size must be divisible to 2", "shortAr");
            byte[] res = new byte[shortAr.Length];
            int groupLength = (numOfBytes >> 1);
            for (int i = 0; i < groupLength; i++)
                for (int j = 0; j < 2; j++)
                    res[i + groupLength * j] = shortAr[i * 2 + j];
            return res;
        }

        unsafe public static byte[] StripShortArByBytes(short[] shortAr)
        {
            if ((shortAr == null) || (shortAr.Length == 0))
                return new byte[0];
            byte[] res = new byte[shortAr.Length * 2];
            int groupLength = shortAr.Length;
            fixed (short* p_shortAr = shortAr)
            {
                byte* p_shortArAsBytes = (byte*)p_shortAr;
                for (int i = 0; i < groupLength; i++)
                    for (int j = 0; j < 2; j++)
                        res[i + groupLength * j] = p_shortArAsBytes[i * 2 + j];
            }
            return res;
        }

        /// <summary>
        /// Reverses StripIntArByBytes(byte[]): byte j of group i is read from plane j at offset i,
        /// so a0 b0 a1 b1 a2 b2 a3 b3 becomes a0 a1 a2 a3 b0 b1 b2 b3 again.
        /// </summary>
        public static byte[] GatherBytesIntoIntAr(byte[] intAr)
        {
            int numOfBytes = intAr.Length;
            if ((numOfBytes & 3) != 0)
                throw new System.ArgumentException("Source array size must be divisible to 4", "intAr");
            byte[] res = new byte[intAr.Length];
            int groupLength = (numOfBytes >> 2);
            for (int i = 0; i < groupLength; i++)
                for (int j = 0; j < 4; j++)
                    res[i * 4 + j] = intAr[i + groupLength * j];
            return res;
        }

        /// <summary>
        /// Reverses StripIntArByBytes(int[]), writing the gathered bytes straight into the int
        /// array's memory; a null or empty input returns an empty array, and any other length must
        /// be a multiple of 4.
        /// </summary>
        unsafe public static int[] GatherIntArFromBytes(byte[] intAr)
        {
            if ((intAr == null) || (intAr.Length == 0))
                return new int[0];
            if ((intAr.Length & 3) != 0)
                throw new System.ArgumentException("Source array size must be divisible to 4", "intAr");

            int[] res = new int[intAr.Length / 4];
            int groupLength = res.Length;
            fixed (int* p_intAr = res)
            {
                byte* p_intArAsBytes = (byte*)p_intAr;
                for (int i = 0; i < groupLength; i++)
                    for (int j = 0; j < 4; j++)
                        p_intArAsBytes[i * 4 + j] = intAr[i + groupLength * j];
            }
            return res;
        }
        /// <summary>
        /// Two-plane counterpart of GatherIntArFromBytes, filling a short array's memory directly;
        /// the length must be even.
        /// </summary>
        unsafe public static short[] GatherShortArFromBytes(byte[] shortAr)
        {
            if ((shortAr == null) || (shortAr.Length == 0))
                return new short[0];
            if ((shortAr.Length & 1) != 0)
                throw new System.ArgumentException("Source array size must be divisible to 2", "shortAr");

            short[] res = new short[shortAr.Length / 2];
            int groupLength = res.Length;
            fixed (short* p_shortAr = res)
            {
                byte* p_shortArAsBytes = (byte*)p_shortAr;
                for (int i = 0; i < groupLength; i++)
                    for (int j = 0; j < 2; j++)
                        p_shortArAsBytes[i * 2 + j] = shortAr[i + groupLength * j];
            }
            return res;
        }

        /// <summary>
        /// Reverses StripShortArByBytes(byte[]) on plain byte arrays; an odd length throws
        /// ArgumentException.
        /// </summary>
        public static byte[] GatherBytesIntoShortAr(byte[] shortAr)
        {
            int numOfBytes = shortAr.Length;
            if ((numOfBytes & 1) != 0)
                throw new System.ArgumentException("Source array size must be divisible to 2", "shortAr");
            byte[] res = new byte[shortAr.Length];
            int groupLength = (numOfBytes >> 1);
            for (int i = 0; i < groupLength; i++)
                for (int j = 0; j < 2; j++)
                    res[i * 2 + j] = shortAr[i + groupLength * j];
            return res;
        }
        #endregion interleaving
        #region bitswork
        /// <summary>
        /// Returns the bit index 0..7 when exactly one bit is set, for example 32 gives 5; zero or
        /// several bits, such as 48, give -10000.
        /// </summary>
        public static int HaveOnly1SetBit(byte mask)
        {
            if (mask > 15)
                switch (mask)
                {
                    case 128 : return 7;
                    case 64  : return 6;
                    case 32  : return 5;
                    case 16  : return 4;
                }
            else 
                switch (mask)
                {
                    case 8 : return 3;
                    case 4 : return 2;
                    case 2 : return 1;
                    case 1 : return 0;
                }
            // Reached for zero and for every value with more than one bit set.
            return -10000;
        }
        /// <summary>
        /// Narrows the search to the lowest byte that is not zero, and recurses only when all lower
        /// bytes are zero, adding that byte's offset; for example 0x00040000 gives 2 + 16 = 18. If
        /// the value has set bits below its top nonzero byte, the result is negative (-1000, or the
        /// byte check's -10000 plus the offset).
        /// </summary>
        public static int HaveOnly1SetBit(uint mask)
        {
            if (mask > 0xFFFF)
            {
                if (mask > 0xFFFFFF)
                {
                    if ((mask & 0xFFFFFF) == 0)
                        return HaveOnly1SetBit((byte)((mask >> 24) & 0xFF)) + 24;
                }
                else if ((mask & 0xFFFF) == 0)
                    return HaveOnly1SetBit((byte)((mask >> 16) & 0xFF)) + 16;
            }
            else
                if (mask > 0xFF)
                {
                    if ((mask & 0xFF) == 0)
                        return HaveOnly1SetBit((byte)((mask >> 8) & 0xFF)) + 8;
                }
                else
                    return HaveOnly1SetBit((byte)(mask & 0xFF));
            return -1000;
        }
        /// <summary>
        /// Applies the same narrowing to 32-bit halves: 1UL &lt;&lt; 40 takes the high half 0x100,
        /// which gives 8, and 8 + 32 = 40. A negative result still means no single set bit.
        /// </summary>
        public static int HaveOnly1SetBit(ulong mask)
        {
            if( unchecked(mask > uint.MaxValue) )
            {
                if ((unchecked(mask & uint.MaxValue)) == 0)
                    return HaveOnly1SetBit((uint)(unchecked((mask >> 32) & uint.MaxValue))) + 32;
            }
            else return HaveOnly1SetBit((uint)(unchecked(mask & uint.MaxValue)));
            return -1000;
        }
        #endregion bits work
        #region data manage functions
        #region => byte[]
        /// <summary>
        /// Copies the value's bytes in the machine's in-memory order; the other ConvertToBytes
        /// overloads do the same for their own sizes.
        /// </summary>
        unsafe public static byte[] ConvertToBytes(ulong value)
		{
			byte[] res = new byte[sizeof(ulong)];
			byte *p_value = (byte *)&value;
			fixed(byte* p_resBuf = res)
			{
				byte *p_arBuf = p_resBuf;
				for(int i = 0; i < sizeof(ulong); i++, p_arBuf++, p_value++)
					*p_arBuf = *p_value;
			}
			return res;
		}
        unsafe public static byte[] ConvertToBytes(long value)
        {
            byte[] res = new byte[sizeof(long)];
            byte* p_value = (byte*)&value;
            fixed (byte* p_resBuf = res)
            {
                byte* p_arBuf = p_resBuf;
                for (int i = 0; i < sizeof(long); i++, p_arBuf++, p_value++)
                    *p_arBuf = *p_value;
            }
            return res;
        }
		unsafe public static byte[] ConvertToBytes(uint value)
		{
			byte[] res = new byte[sizeof(uint)];
			byte *p_value = (byte *)&value;
			fixed(byte* p_resBuf = res)
			{
				byte *p_arBuf = p_resBuf;
				for(int i = 0; i < sizeof(uint); i++, p_arBuf++, p_value++)
					*p_arBuf = *p_value;
			}
			return res;
		}
        unsafe public static byte[] ConvertToBytes(int value)
        {
            byte[] res = new byte[sizeof(int)];
            byte* p_value = (byte*)&value;
            fixed (byte* p_resBuf = res)
            {
                byte* p_arBuf = p_resBuf;
                for (int i = 0; i < sizeof(int); i++, p_arBuf++, p_value++)
                    *p_arBuf = *p_value;
            }
            return res;
        }
        unsafe public static byte[] ConvertToBytes(ushort value)
        {
            byte[] res = new byte[sizeof(ushort)];
            byte* p_value = (byte*)&value;
            fixed (byte* p_resBuf = res)
            {
                byte* p_arBuf = p_resBuf;
                for (int i = 0; i < sizeof(ushort); i++, p_arBuf++, p_value++)
                    *p_arBuf = *p_value;
            }
            return res;
        }
        unsafe public static byte[] ConvertToBytes(short value)
        {
            byte[] res = new byte[sizeof(short)];
            byte* p_value = (byte*)&value;
            fixed (byte* p_resBuf = res)
            {
                byte* p_arBuf = p_resBuf;
                for (int i = 0; i < sizeof(short); i++, p_arBuf++, p_value++)
                    *p_arBuf = *p_value;
            }
            return res;
        }
        /// <summary>
        /// Writes the value's in-memory bytes to buf[pos] onward; pos plus the type's size must not
        /// exceed the buffer length. The other overloads differ only in size.
        /// </summary>
        unsafe public static void WriteToByteArray(ref byte[] buf, int pos, ulong value)
        {
            byte* p_value = (byte*)&value;
            for (int i = pos; i < pos + sizeof(ulong); i++)
                buf[i] = *(p_value++);
        }
        unsafe public static void WriteToByteArray(ref byte[] buf, int pos, long value)
        {
            byte* p_value = (byte*)&value;
            for (int i = pos; i < pos + sizeof(long); i++)
                buf[i] = *(p_value++);
        }
        unsafe public static void WriteToByteArray(ref byte[] buf, int pos, uint value)
        {
            byte* p_value = (byte*)&value;
            for (int i = pos; i < pos + sizeof(uint); i++)
                buf[i] = *(p_value++);
        }
        unsafe public static void WriteToByteArray(ref byte[] buf, int pos, int value)
        {
            byte* p_value = (byte*)&value;
            for (int i = pos; i < pos + sizeof(int); i++)
                buf[i] = *(p_value++);
        }
        unsafe public static void WriteToByteArray(ref byte[] buf, int pos, ushort value)
        {
            byte* p_value = (byte*)&value;
            for (int i = pos; i < pos + sizeof(ushort); i++)
                buf[i] = *(p_value++);
        }
        unsafe public static void WriteToByteArray(ref byte[] buf, int pos, short value)
        {
            byte* p_value = (byte*)&value;
            for (int i = pos; i < pos + sizeof(short); i++)
                buf[i] = *(p_value++);
        }

        /// <summary>
        /// Rebuilds a value from the sizeof(ulong) bytes at buf[pos], in the machine's byte order,
        /// reversing WriteToByteArray and ConvertToBytes. pos plus the size must fit within buf,
        /// because pointer reads have no bounds check; the other Read methods follow the same
        /// pattern.
        /// </summary>
        unsafe public static ulong ReadULongFromByteArray(byte[] buf, int pos)
        {
            ulong res = 0;
            byte* p_res = (byte*)&res;
            fixed (byte* p_buf = buf)
            {
                byte* p_bufPos = p_buf + pos;
                for (int i = (sizeof(ulong) - 1); i >= 0; i--)
                    *(p_res++) = *(p_bufPos++);
            }
            return res;
        }
        unsafe public static uint ReadUIntFromByteArray(byte[] buf, int pos)
        {
            uint res = 0;
            byte* p_res = (byte*)&res;
            fixed (byte* p_buf = buf)
            {
                byte* p_bufPos = p_buf + pos;
                for (int i = (sizeof(uint) - 1); i >= 0; i--)
                    *(p_res++) = *(p_bufPos++);
            }
            return res;
        }
        unsafe public static ushort ReadUShortFromByteArray(byte[] buf, int pos)
        {
            ushort res = 0;
            byte* p_res = (byte*)&res;
            fixed (byte* p_buf = buf)
            {
                byte* p_bufPos = p_buf + pos;
                for (int i = (sizeof(ushort) - 1); i >= 0; i--)
                    *(p_res++) = *(p_bufPos++);
            }
            return res;
        }

        unsafe public static long ReadLongFromByteArray(byte[] buf, int pos)
        {
            long res = 0;
            byte* p_res = (byte*)&res;
            fixed (byte* p_buf = buf)
            {
                byte* p_bufPos = p_buf + pos;
                for (int i = (sizeof(long) - 1); i >= 0; i--)
                    *(p_res++) = *(p_bufPos++);
            }
            return res;
        }
        unsafe public static int ReadIntFromByteArray(byte[] buf, int pos)
        {
            int res = 0;
            byte* p_res = (byte*)&res;
            fixed (byte* p_buf = buf)
            {
                byte* p_bufPos = p_buf + pos;
                for (int i = (sizeof(int) - 1); i >= 0; i--)
                    *(p_res++) = *(p_bufPos++);
            }
            return res;
        }
        unsafe public static short ReadShortFromByteArray(byte[] buf, int pos)
        {
            short res = 0;
            byte* p_res = (byte*)&res;
            fixed (byte* p_buf = buf)
            {
                byte* p_bufPos = p_buf + pos;
                for (int i = (sizeof(short) - 1); i >= 0; i--)
                    *(p_res++) = *(p_bufPos++);
            }
            return res;
        }
        #endregion
        #region => byte[][]
		/// <summary>
		/// Sums all lengths first, then copies each array in argument order into one result; zero
		/// arrays give an empty result.
		/// </summary>
		public static byte[] ConcatenateArrays(params byte[][] arrays)
		{
			int len = 0;
			int i;
			for(i = 0; i < arrays.Length;i++)
				len += arrays[i].Length;
			byte[] res = new byte[len];
			len = 0;
			for(i = 0; i < arrays.Length; i++)
			{
				Array.Copy(arrays[i], 0, res, len, arrays[i].Length);
				len += arrays[i].Length;
			}
			return res;
		}
		#endregion
        #endregion

        #endregion different conversions
        #region shared functions
        /// <summary>
        /// Looks for the file next to the executable, then in each parent directory in turn;
        /// Path.GetDirectoryName returns null above a root, which ends the loop. Returns the full
        /// path, or "" when the file is not found.
        /// </summary>
        public static string FindFileInExePath(string fileName)
        {
            string searchDir = Path.GetDirectoryName(Application.ExecutablePath);
            do
            {
                if (File.Exists(searchDir + '\\' + fileName))
                    return searchDir + '\\' + fileName;
                // Moves one directory level up for the next try.
                searchDir = Path.GetDirectoryName(searchDir);
            }
            while (searchDir != "" && searchDir != null);
            return "";
        }
		/// <summary>
		/// Appends one backslash when missing; null or "" give "\", and "C:\dir" gives "C:\dir\".
		/// </summary>
		public static string IncludeTrailingBackslash(string path)
        {
            if (path == null || path == "")
                return "\\";
            if (path[path.Length-1] != '\\')
                return path + "\\";
            return path;
		}
		/// <summary>
		/// Removes only one trailing backslash: "C:\dir\" gives "C:\dir", and "C:\dir\\" gives
		/// "C:\dir\". Null or "" give "".
		/// </summary>
		public static string ExcludeTrailingBackslash(string path)
        {
            if (path == null || path == "")
                return "";
            if (path[path.Length-1] != '\\')
                return path;
            return path.Substring(0, path.Length-1);
		}        
        #endregion
    }
}

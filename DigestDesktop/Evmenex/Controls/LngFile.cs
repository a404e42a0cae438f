/*
 * Loads a language file into named sections of name/value entries and uses them either to look up
 * strings and integers or to set text and numbers on a form's controls by reflection. The
 * constructor reads the file, decodes it by its byte-order mark and hands the text to
 * ReloadSections. ReloadSections splits it into "[name]" sections, and ParseSection turns each
 * section's lines into string, int or macro-copied entries. TranslateControl walks a control's
 * type chain, then follows each entry's dotted name through child controls or component fields to
 * the property it sets. GetString and GetInt fall back to the caller's default whenever a section,
 * key or type does not match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Evmenex.Text;



namespace Evmenex.Controls
{

        /// <summary>
        /// One parsed section. Each entry is held twice, in two collections that AddValuePair keeps
        /// in step.
        /// </summary>
        internal class LngSection
        {
        /// <summary>
        /// Entries in the order they appear in the file; translation applies them in this order.
        /// </summary>
        internal List<ValuePair> ItemsList = new List<ValuePair>();
        /// <summary>
        /// Entries keyed by their full dotted name, used for lookups and for rejecting duplicate
        /// names.
        /// </summary>
        internal Dictionary<string, ValuePair> ItemsHash = new Dictionary<string, ValuePair>();

        /// <summary>
        /// Lets GetString and GetInt check an entry's kind before casting it to StringPair or
        /// IntPair.
        /// </summary>
        internal enum ValueType
            {
            StringType,
            IntType,
            }


            /// <summary>
            /// A named value whose dotted name is a path to the member it sets, such as
            /// "okButton.Text".
            /// </summary>
            abstract internal class ValuePair
            {
            private string name = "";
            /// <summary>
            /// The dotted name split at each '.', refreshed by the Name setter; TranslateEntry
            /// walks it one part per level.
            /// </summary>
            public string[] SplittedName;
            public ValueType ValueType;
            /// <summary>
            /// Copies the value under another name; CreateDuplicate uses it to expand a macro.
            /// </summary>
            abstract public ValuePair CloneValue(string newName);

            public string Name {
                get {
                    return name;
                    }
                set {
                    // The name is split again only when it changes.
                    if (name != value)
                        {
                        name = value;
                        SplittedName = name.Split('.');
                        }
                    }
                }

            public static StringPair CreateStringValuePair(string name, string value)
                {
                StringPair res = new StringPair();
                res.Name = name;
                res.Val = value;
                return res;
                }



            /// <summary>
            /// The text must parse as an Int32, for example "12" or "-3"; an empty or non-numeric
            /// value throws LngSyntaxException.
            /// </summary>
            public static IntPair CreateIntValuePair(string name, string value)
                {
                IntPair res = new IntPair();
                res.Name = name;
                if (!int.TryParse(value, out res.Val))
                    throw new LngSyntaxException("Invalid int value: " + value);

                return res;
                }

            /// <summary>
            /// Applies the value to the member of the holder named by the last part of
            /// SplittedName.
            /// </summary>
            abstract public void SetProperty(object holder);
            }


        internal class StringPair : ValuePair
            {
            public string Val = "";
            public StringPair()
                {
                ValueType = ValueType.StringType;
                }
            public override string ToString()
                {
                return Val.ToString();
                }

            public override ValuePair CloneValue(string newName)
                {
                return CreateStringValuePair(newName, Val);
                }

            /// <summary>
            /// Looks first for a public string property with that name and sets it only if it is
            /// writable. Only when no such property exists does it fall back to a non-public
            /// instance string field.
            /// </summary>
            public override void SetProperty(object holder)
                {
                System.Type T = holder.GetType();
                PropertyInfo pi = T.GetProperty(SplittedName[SplittedName.Length - 1], typeof(string));
                if (pi != null)
                    {
                    if (pi.CanWrite)
                        {
                        pi.SetValue(holder, Val, null);
                        }
                    }
                else
                    {
                    FieldInfo fi = T.GetField(SplittedName[SplittedName.Length - 1], BindingFlags.NonPublic | BindingFlags.Instance);
                    if (fi != null && fi.FieldType == typeof(string))
                        {
                        fi.SetValue(holder, Val);
                        }
                    }
                }
            }


        internal class IntPair : ValuePair
            {
            public int Val;
            public IntPair()
                {
                ValueType = ValueType.IntType;
                }
            public override string ToString()
                {
                return Val.ToString();
                }

            public override ValuePair CloneValue(string newName)
                {
                IntPair res = new IntPair();
                res.Name = newName;
                res.Val = Val;
                return res;
                }


            /// <summary>
            /// Only a public int property is looked up; unlike strings, there is no field fallback.
            /// </summary>
            public override void SetProperty(object holder)
                {
                System.Type T = holder.GetType();
                PropertyInfo pi = T.GetProperty(SplittedName[SplittedName.Length - 1], typeof(int));
                if (pi != null)
                    {
                    pi.SetValue(holder, Val, null);
                    }
                }
            }


        /// <summary>
        /// Rejects a name already in this section, so each name appears once in both collections.
        /// </summary>
        internal void AddValuePair(ValuePair newPair)
            {
            if (ItemsHash.ContainsKey(newPair.Name))
                {
                throw new LngSyntaxException("It is dublicated name: " + newPair.Name);
                }
            ItemsHash.Add(newPair.Name, newPair);
            ItemsList.Add(newPair);
            }
        }


    /// <summary>
    /// Holds one language's sections. TranslationManager creates these objects and sets their ID.
    /// </summary>
    public class LngFile
        {
        private string id = "";
        /// <summary>
        /// Section name to parsed section. The section named "$" holds macros that later sections
        /// may copy.
        /// </summary>
        private Dictionary<string, LngSection> Sections = new Dictionary<string, LngSection>();

        private static Type ControlType = typeof(Control);


        internal LngFile() { } //for default lng-file: section list is empty.

        /// <summary>
        /// A syntax error propagates as LngSyntaxException, and a decoding or IO error propagates
        /// as its own exception; TranslationManager catches both.
        /// </summary>
        internal LngFile(string filename)
        {
            string source = FileToString(filename);
            ReloadSections(source);
        }

        public string ID {
            get { return id; }
            internal set { id = value; }
            }

        #region  Functions for translating existing object.

        /// <summary>
        /// A null holder is ignored.
        /// </summary>
        public void TranslateControl(Control controlsHolder)
            {
            
            if (controlsHolder == null)
                return;
            TranslateRecursive(controlsHolder, controlsHolder.GetType());
            }


        /// <summary>
        /// Recurses to the base type first, so sections for base types are applied before those for
        /// derived types, and a derived type's entries overwrite the same members. Recursion stops
        /// at the type whose base is Control. For a MainForm derived from Form, it applies the
        /// ScrollableControl, ContainerControl, Form and MainForm sections, in that order.
        /// </summary>
        private void TranslateRecursive(Control controlsHolder, System.Type holderType)
            {
            if (holderType.BaseType != null && holderType != ControlType &&
                holderType.BaseType != ControlType)
                TranslateRecursive(controlsHolder, holderType.BaseType);
            // The section name is the type's full name, for example "MyApp.MainForm".
            string controlTypeName = holderType.Namespace + "." + holderType.Name;
            if (controlTypeName == null)
                controlTypeName = "";

            if (Sections.ContainsKey(controlTypeName))
                {
                LngSection sec = Sections[controlTypeName];
                foreach (LngSection.ValuePair entry in sec.ItemsList)
                    {
                    TranslateEntry(controlsHolder, entry, 0);
                    }
                }
            }


        /// <summary>
        /// Moves one part of the dotted name per call. For "okButton.Text", call 0 finds the child
        /// named "okButton", and call 1 is on the last part, so it sets Text on that button. Only
        /// Control holders are searched by child name.
        /// </summary>
        private void TranslateEntry(object holder, LngSection.ValuePair entry, int splittedPart)
            {
            if (entry.SplittedName.Length <= splittedPart)
                return;

            if (entry.SplittedName.Length - 1 == splittedPart)
                {
                entry.SetProperty(holder);
                }
            else
                {
                if (holder is Control)
                    {
                    Control holderControl = (Control)holder;
                    // The Controls string indexer finds a direct child by its Name; grandchildren
                    // need one more dotted part.
                    Control innerControl = holderControl.Controls[entry.SplittedName[splittedPart]];
                    if (innerControl != null)
                        TranslateEntry(innerControl, entry, splittedPart + 1);
                    else if (splittedPart == entry.SplittedName.Length - 2) //if now is not last member and non-control with such name found: continue search for component. 
                        {
                        FieldInfo fi = holder.GetType().GetField(entry.SplittedName[splittedPart],
                                                                 BindingFlags.GetField | BindingFlags.Instance |  BindingFlags.NonPublic);
                        if (fi != null && fi.FieldType.IsSubclassOf(typeof(Component)))
                            {
                            TranslateEntry(fi.GetValue(holderControl), entry, splittedPart + 1);
                            }
                        }
                    }
                }
            }
        #endregion #region  Functions for translating existing object.


        /// <summary>
        /// Replaces all sections with those parsed from the text. Before each section header, only
        /// blank or comment-only lines are allowed. Every line up to the next header belongs to
        /// that section.
        /// </summary>
        private void ReloadSections(string source)
            {
            Sections.Clear();
            Strings strings = new Strings();
            strings.Text = source;

            int line = 0;

            List<string> sectionStrings = new List<string>();
            string secName = "";

            while (line < strings.Count) //while m1
                {
                while (line < strings.Count) //search for section beginning
                    {
                    // The line index is advanced before checking, so the number passed to the
                    // exception is the 1-based number of the offending line.
                    string curLine = TrimAndDeleteComments(strings[line++]);

                    if (!curLine.StartsWith("["))
                        {
                        if (curLine != "")
                            throw new LngSyntaxException("Section begining not found, but non-empty string found:\r\n" + curLine, line);
                        else
                            continue;
                        }
                    else if (!curLine.EndsWith("]"))
                        throw new LngSyntaxException("Section name must have ']' at end of section name\r\n" + curLine, line);

                    // Strips the brackets: "[MyApp.MainForm]" gives "MyApp.MainForm".
                    secName = curLine.Substring(1, curLine.Length - 2);
                    break;
                    }


                while (line < strings.Count) //while m2-parse strings of section
                    {
                    string curLine = TrimAndDeleteComments(strings[line++]);
                    if (curLine.StartsWith("["))
                        {
                        // Steps back so the next pass of the outer loop reads this header again as
                        // the start of the next section.
                        line--;
                        break; //while m2
                        }
                    sectionStrings.Add(curLine);
                    } //while m2

                // Dictionary.Add throws on a repeated section name. The section is added only
                // after it is parsed, so macros come only from a "$" section earlier in the file.
                Sections.Add(secName, ParseSection(sectionStrings));
                sectionStrings.Clear();
                } //while m1
            

            }

        /// <summary>
        /// Cuts the line at the first ';' that is outside a single- or double-quoted run, then
        /// trims it. For example, "Text = 'a;b' ; note" becomes "Text = 'a;b'". An unclosed quote
        /// hides every ';' after it.
        /// </summary>
        private string TrimAndDeleteComments(string line)
        {
            int commStart = -1;
            bool ignore = false;
            char ignoreMark = '"';
            for (int i = 0; i < line.Length; i++)
                {
                char curSym = line[i];
                if (ignore)
                    {
                    if (curSym == ignoreMark)
                        ignore = false;
                    continue;
                    }
                switch (curSym)
                    {
                    case '"':
                    case '\'':
                        ignore = true;
                        ignoreMark = curSym;
                        break;

                    case ';':
                        commStart = i;
                        break;
                    }
                if (commStart >= 0)
                    break;
                }
            if (commStart >= 0)
                line = line.Substring(0, commStart);
            return line.Trim();
            }



        /// <summary>
        /// Parses lines of the form name = value. A line ending in '+' or '\' is joined with the
        /// next line before the split, and joins can chain across several lines.
        /// </summary>
        private LngSection ParseSection(List<string> sectionText)
            {
            LngSection res = new LngSection();

            
            int curLine = 0;
            while (curLine < sectionText.Count)
                {//while m3
                
                string currentString = sectionText[curLine];
                while (true) 
                    {
                    // '+' joins two string pieces with a space, which ParseStringValue skips, so
                    // "'ab' +" followed by "'cd'" gives "abcd". The next line must start with a
                    // quote or '#'.
                    if (currentString.EndsWith("+"))
                        {
                        curLine++;
                        if (curLine >= sectionText.Count)
                            throw new LngSyntaxException("\"+\" found, but prolongation not found: " + currentString);
                        string next = sectionText[curLine];
                        if ( !(next.StartsWith("'") || next.StartsWith("\"") || next.StartsWith("#")) )
                            throw new LngSyntaxException("\"+\" found, but prolongation not found: " + currentString);

                        currentString = currentString.Substring(0, currentString.Length - 1) + " " + next;
                        }
                    else if (currentString.EndsWith("\\"))
                        {
                        curLine++;
                        if (curLine >= sectionText.Count)
                            throw new LngSyntaxException("\"\\\" found, but prolongation not found: " + currentString);

                        string next = sectionText[curLine];
                            if ( !(next.StartsWith("'")  ||  next.StartsWith("#")) )
                            throw new LngSyntaxException("\"+\" found, but prolongation not found: " + currentString);

                        currentString = currentString.Substring(0, currentString.Length - 1) + "#13#10" + next;
                        }
                    else
                        break;
                    }


                // Blank lines and comment-only lines are skipped.
                if (currentString == "")
                    { curLine++; continue; } //while m3


                string valName; //found name for val. Dot is allowed here - it allows to do hierarchy.
                string val;
                SplitToNameAndValue(currentString, out valName, out val);



                // The first character chooses the kind: a quote or '#' means a string, '$' means a
                // macro, and anything else must be an integer.
                if (val.StartsWith("'") || val.StartsWith("\"") || val.StartsWith("#"))
                    {
                    res.AddValuePair(LngSection.ValuePair.CreateStringValuePair(valName, ParseStringValue(val)));
                    }

                else if (val.StartsWith("$"))
                    {
                    // The whole value, "$" included, is the macro's key in the "$" section.
                    res.AddValuePair(CreateDuplicate(val, valName));
                    }

                else //int
                    {
                    res.AddValuePair(LngSection.ValuePair.CreateIntValuePair(valName, val));
                    }

                curLine++;

                } //while m3



            return res;

            }


        /// <summary>
        /// Copies the entry named macroName from the "$" section under newName, keeping its kind.
        /// For example, "Caption = $OK" copies the "$OK" entry. A missing "$" section or key
        /// throws.
        /// </summary>
        private LngSection.ValuePair CreateDuplicate(string macroName, string newName)
        {
            LngSection macroSec;
            if (!Sections.TryGetValue("$", out macroSec) || !macroSec.ItemsHash.ContainsKey(macroName) )
                {
                throw new LngSyntaxException("Macros definition not found: " + macroName);
                }
            return macroSec.ItemsHash[macroName].CloneValue(newName);
            }



        /// <summary>
        /// Concatenates quoted runs and #code characters, skipping whitespace between them. Inside
        /// quotes, a doubled closing quote stands for one quote. For example, "'it''s' #33" gives
        /// "it's!". Any other character outside quotes throws.
        /// </summary>
        private string ParseStringValue(string val)
            {
            StringBuilder res = new StringBuilder();

            bool inQuotes = false;
            char inQuoteStart = '\"';

            for (int i = 0; i < val.Length; i++)
                {
                char curSym = val[i];
                if (inQuotes)
                    {
                    if (curSym == inQuoteStart)
                        {
                        // Two quote marks in a row inside a run add one quote character and keep
                        // the run open.
                        if ((i + 1 < val.Length) && val[i + 1] == inQuoteStart)
                            {
                            i++;
                            res.Append(curSym);
                            }
                        else
                            {
                            inQuotes = false;
                            }
                        }
                    else
                        {
                        res.Append(curSym);
                        }
                    }
                else
                    {
                    if (Char.IsWhiteSpace(curSym))
                        continue;
                    else if (curSym == '\'' || curSym == '\"')
                        {
                        inQuotes = true;
                        inQuoteStart = curSym;
                        }
                    else if (curSym == '#')
                        {
                        res.Append(ReadQuotedChar(val, ref i));
                        }
                    else
                        {
                        throw new LngSyntaxException("String value syntax error: " + val);
                        }
                    }
                }

            return res.ToString();
            }

        /// <summary>
        /// Reads the decimal digits after '#' as a UTF-16 code unit in the range 0 to 65535. A '#'
        /// with no digits, or a number too large, throws.
        /// </summary>
        private char ReadQuotedChar(string val, ref int pos)
            {
            pos++;
            int intStrEnd = pos;
            for (; intStrEnd < val.Length; intStrEnd++)
                {
                if (!Char.IsDigit(val[intStrEnd]))
                    break;
                }
            string intStr = val.Substring(pos, intStrEnd - pos);

            ushort num;
            if (!ushort.TryParse(intStr, out num))
                throw new LngSyntaxException("Invalid #char code: " + val);

            // Leaves pos on the last digit, so the caller's loop increment moves to the first
            // character after the number.
            pos = intStrEnd - 1;
            return (char)num;

            }



        /// <summary>
        /// Splits at the first '=', so the value may itself contain '='. Both parts are trimmed.
        /// </summary>
        private void SplitToNameAndValue(string curLine, out string valName, out string val)
            {
            int equalPos = curLine.IndexOf('=');
            if (equalPos < 0)
                {
                throw new LngSyntaxException("Symbol '=' not found, but expected: " + curLine);
                }
            valName = curLine.Substring(0, equalPos).Trim();

            if (equalPos < curLine.Length)
                val = curLine.Substring(equalPos + 1).Trim();
            else
                val = "";
            }






        /// <summary>
        /// Returns defValue if the section is absent, if the name is absent, or if the entry holds
        /// an int.
        /// </summary>
        public string GetString(string sectionName, string varName, string defValue)
        {
            LngSection sec;
            if (!Sections.TryGetValue(sectionName, out sec))
                return defValue;
            LngSection.ValuePair vp;
            if (!sec.ItemsHash.TryGetValue(varName, out vp) || vp.ValueType != LngSection.ValueType.StringType)
                return defValue;
            return ((LngSection.StringPair)vp).Val;
            }

        /// <summary>
        /// Same fallbacks as GetString, but only an int entry is returned.
        /// </summary>
        public int GetInt(string sectionName, string varName, int defValue)
            {
            LngSection sec;
            if (!Sections.TryGetValue(sectionName, out sec))
                return defValue;
            LngSection.ValuePair vp;
            if (!sec.ItemsHash.TryGetValue(varName, out vp) || vp.ValueType != LngSection.ValueType.IntType)
                return defValue;
            return ((LngSection.IntPair)vp).Val;
            }






        /// <summary>
        /// Reads the whole file into one array with a single Read call.
        /// </summary>
        private static byte[] FileToBytes(string fileName)
            {
            byte[] fileContents;
            using (FileStream f = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                int len = (int)f.Length;
                fileContents = new byte[len];
                f.Read(fileContents, 0, len);
                }
            return fileContents;
            }

        /// <summary>
        /// A UTF-16 byte-order mark chooses little- or big-endian decoding, and the two BOM bytes
        /// are skipped. Both decoders and the UTF-8 one are created to throw on invalid bytes, so a
        /// file that is not valid text fails to load.
        /// </summary>
        private static string FileToString(string fileName)
            {
            byte[] contents = FileToBytes(fileName);
            int len = contents.Length;

            if (len > 1 && contents[0] == 0xFF && contents[1] == 0xFE)
                {
                UnicodeEncoding ue = new UnicodeEncoding(false, true);
                return ue.GetString(contents, 2, len - 2);
                }
            else if (len > 1 && contents[0] == 0xFE && contents[1] == 0xFF)
                {
                UnicodeEncoding ue = new UnicodeEncoding(true, true);
                return ue.GetString(contents, 2, len - 2);
                }
            else //if no UTF-16 BOM, UTF8 is assumed; its own BOM is skipped.
                {
                UTF8Encoding ue = new UTF8Encoding(false, true);
                // The UTF-8 BOM is EF BB BF; when present, those three bytes are left out of the
                // decoded text.
                int start = (len > 2 && contents[0] == 0xEF && contents[1] == 0xBB && contents[2] == 0xBF) ? 3 : 0;
                return ue.GetString(contents, start, len - start);
                }
            }




        }
}

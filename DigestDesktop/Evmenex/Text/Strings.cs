/*
 * Holds text as a list of lines, accepting CR, LF, CR LF or LF CR as line breaks and always
 * joining lines with CR LF. Text and the indexer split incoming text into lines, while Insert and
 * Append add the resulting lines at a position. LngFile uses it to number and read a file's lines.
 */
using System.Collections.Generic;
using System.Text;


namespace Evmenex.Text
{
    public class Strings : IEnumerable<string>
    {
        public const char CR = '\r';
        public const char LF = '\n';

        protected List<string> strings = new List<string>();

        public Strings() { } //Empty constructor.

        #region IEnumerable Members
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return strings.GetEnumerator();
        }
        #endregion
        #region IEnumerable<string> Members
        IEnumerator<string> IEnumerable<string>.GetEnumerator()
        {
            return strings.GetEnumerator();
        }
        #endregion


        public void Clear()
        {
            strings.Clear();
        }

        /// <summary>
        /// Each CR or LF ends a line, and a CR LF or LF CR pair counts as one break. A break at the
        /// very end adds no empty line. So "a\r\n\nb" gives "a", "", "b", and "a\r\n" gives just
        /// "a".
        /// </summary>
        protected List<string> StringToCollection(string text)
        {
            List<string> lst = new List<string>();
            int start = 0;
            for (int i = 0; i < text.Length; i++)
                { //for
                if (IsNotParagraphTerminator(text[i]))
                    continue;

                lst.Add(text.Substring(start, i - start));
                if (i + 1 < text.Length)
                    {
                    if ( (text[i] == CR && text[i + 1] == LF) ||
                         (text[i] == LF && text[i + 1] == CR)
                        )
                        i++;
                    }

                start = i + 1;
                } //for
            if (start < text.Length)
                lst.Add(text.Substring(start));


            return lst;
        }



        private static bool IsNotParagraphTerminator(char c)
        {
            return ! ( (c == CR) || (c == LF) );
        }



        /// <summary>
        /// Inserts the lines of text in order, starting at ind. Empty text still inserts one empty
        /// line.
        /// </summary>
        public void Insert(string text, int ind)
        {
            List<string> lst = StringToCollection(text);
            if (lst.Count == 0)
                {
                strings.Insert(ind, "");
                return;
                }
            for (int i = 0; i < lst.Count; i++)
                strings.Insert(ind + i, lst[i]);
        }



        public void Append(string text)
        {
            Insert(text, Count);
        }

        public void Delete(int ind)
        {
            strings.RemoveAt(ind);
        }

        public override string ToString()
        {
            return Text;
        }





        public string this[int ind]
        {
            get
            {
                return strings[ind];
            }
            // A value holding line breaks replaces this one line with several. They are inserted
            // in reverse at the same index so they end up in their original order.
            set
            {
                List<string> lst = StringToCollection(value);
                if (lst.Count == 0)
                    {
                    strings[ind] = "";
                    return;
                    }
                else if (lst.Count == 1)
                    {
                    strings[ind] = lst[0];
                    return;
                    }
                strings.RemoveAt(ind);
                for (int i = lst.Count - 1; i >= 0; i--)
                    {
                    strings.Insert(ind, lst[i]);
                    }
            }
        }


        /// <summary>
        /// Lines are joined with CR LF and no trailing break.
        /// </summary>
        public string Text
        {
            get
            {
                StringBuilder str = new StringBuilder(4096);
                for (int i = 0; i < strings.Count; i++)
                    {
                    if (i == 0)
                        str.Append(strings[i]);
                    else
                        str.Append("\r\n" + strings[i]);
                    }
                return str.ToString();
            }
            set
            {
                strings = StringToCollection(value);
            }
        }

        public int Count { get { return strings.Count; } }
    }
}

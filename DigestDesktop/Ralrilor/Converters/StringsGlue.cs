/*
 * Rejoins text that was broken across lines: a hyphen before a line break is removed together with
 * the break, and a CRLF between word characters or after a comma becomes one space.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;

namespace Ralrilor.Converters
{
    public static class StringsGlue
	{
        public static string RemoveNewLines(string text)
        {
            // "inter-\r\nnational" becomes "international".
            var regex = new Regex(@"-\s*\r\n", RegexOptions.IgnoreCase);
            text = regex.Replace(text, "");

            regex = new Regex(@"[\w,]\s*(?<newline>\r\n)\s*\w", RegexOptions.IgnoreCase);
            var matches = regex.Matches(text);

            StringBuilder result = new StringBuilder();
            int prevIndex = 0;
            foreach(Match match in matches)
            {
                // Text up to the captured CRLF is copied and a space replaces it, while whitespace
                // around it is kept, so "one\r\ntwo" becomes "one two".
                result.Append(text, prevIndex, match.Groups["newline"].Index - prevIndex);
                result.Append(" ");
                prevIndex = match.Groups["newline"].Index + match.Groups["newline"].Length;
            }
            result.Append(text, prevIndex, text.Length - prevIndex);

            return result.ToString();
        }
	}
}

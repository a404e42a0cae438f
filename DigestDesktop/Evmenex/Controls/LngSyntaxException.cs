/*
 * Reports a language-file syntax error, optionally with the 1-based line number where it was
 * found.
 */
using System;

namespace Evmenex.Controls
{
    public class LngSyntaxException : ApplicationException
        {
        /// <summary>
        /// Stays -1 when no line number was given.
        /// </summary>
        public int LineNum = -1;
        public LngSyntaxException() { }
        public LngSyntaxException(string message) : base(message) { }
        public LngSyntaxException(string message, int lineNum)
            : base(message)
            {
            LineNum = lineNum;
            }
        }
}

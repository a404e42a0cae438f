/*
 * Pairs a culture with its display text; ToString returns the text, so list and combo controls
 * show that label.
 */
using System.Globalization;

namespace Ralrilor.Digest
{
    internal class LanguageView
    {
        public readonly CultureInfo Language;
        public readonly string Text;

        public LanguageView(CultureInfo language, string text)
        {
            Language = language;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}

/*
 * Holds a WordsForm and a per-language dictionary that stays empty.
 */
using System.Collections.Generic;
using Evmenex.Controls;
using System.Globalization;

namespace Ralrilor.Digest
{
    class WordsManager
    {
        WordsForm _FullViewForm;
        Dictionary<CultureInfo, string> _Words = new Dictionary<CultureInfo, string>();

        public WordsManager(WordsForm fullViewForm)
        {
            _FullViewForm = fullViewForm;
        }


        /// <summary>
        /// Concatenates one language's local stop words, each followed by three spaces. It matches
        /// languages with ==, which compares CultureInfo by reference.
        /// </summary>
        string GetWordsRelativeString(TextProcessParams param, CultureInfo lang)
        {
            string wordsRelative = "";
            foreach (WeightedWordItem word in param.LocalStopWords)
            {
                if (word.Language == lang)
                {
                    wordsRelative = wordsRelative + word.Word + "   ";
                }
            }
            return wordsRelative;
        }
    }
}

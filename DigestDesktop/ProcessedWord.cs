/*
 * Plain data record for one processed word: its position, sentence number, language, lemmas and
 * flags for stop word, vocabulary hit and link.
 */
using System;
using System.Globalization;

namespace Ralrilor.Digest
{
    class ProcessedWord
    {
        public int Index;
        public int SentenceNum;
        public bool StopWord;
        /// <summary>
        /// Neither constructor sets this, so it stays null until assigned.
        /// </summary>
        public string[] Lemmas;
        public bool FoundInVocabulary;
        public bool IsLink;
        public CultureInfo Language = InvariantCultureInfo.Instance;

        public ProcessedWord()
        {
        }

        /// <summary>
        /// Конструктор 4-х параметрический
        /// </summary>
        public ProcessedWord(int index, int sentenceNum, CultureInfo language, bool isLink)
        {
            this.Index = index;
            this.SentenceNum = sentenceNum;
            this.Language = language;
            IsLink = isLink;
        }
    }
}

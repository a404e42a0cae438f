/*
 * Links a words editor dialog to a toolbar button and converts between the dialog's text form and
 * the settings' word lists. Clicking the button shows the dialog, then rebuilds the button tooltip
 * from the dialog's words. A change in the dialog's words raises OnChanged, and a language change
 * in TranslationManager rebuilds the tooltip. The dialog holds one space-separated string per
 * CultureInfo, while the settings hold a flat List<WeightedWordItem>. FillSettingsWords turns the
 * first into the second, and FormLanguageToString turns the second into the first. OwnKeywordsSync
 * applies this to the AdditionalKeywords list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using DevComponents.DotNetBar;
using Evmenex.Controls;
using System.Windows.Forms;

namespace Ralrilor.Digest
{
    public abstract class OwnWordsSync : BaseItemSync
    {
        #region Form Control
        protected WordsForm _form;
        ButtonItem _button;
        IWin32Window _owner;
        /// <summary>
        /// Dialog caption used when the button is clicked; subclasses override it.
        /// </summary>
        protected virtual string _captionForm
        {
            get
            {
                return "Words editor";
            }
        }

        /// <summary>
        /// form and button are dereferenced at once, so both must be non-null; owner is only passed
        /// on to ShowDialog.
        /// </summary>
        public OwnWordsSync(WordsForm form, ButtonItem button, IWin32Window owner)
        {
            _form = form;
            _button = button;
            _owner = owner;
            _button.Click += new EventHandler(_button_Click);
            _form.WordsChanged+=new EventHandler(_form_WordsChanged);
            TranslationManager.LanguageChanged += new EventHandler(TranslationManager_LanguageChanged);
        }

        protected void SetButtonToolTip()
        {
            _button.Tooltip = FormToolTip(_form.Words);
        }

        void TranslationManager_LanguageChanged(object sender, EventArgs e)
        {
            SetButtonToolTip();
        }

        void _form_WordsChanged(object sender, EventArgs e)
        {
            OnChanged(sender);
        }
        void _button_Click(object sender, EventArgs e)
        {
            // The tooltip is rebuilt after the dialog call returns, so it shows the words as left
            // in the dialog.
            _form.ShowDialog(_owner, _captionForm);
            SetButtonToolTip();
        }
        #endregion

        #region custom words
        /// <summary>
        /// Appends to settingsWords without clearing it, one item per word cut from words[lang],
        /// each with weight 1. The dictionary indexer throws KeyNotFoundException if lang is not a
        /// key.
        /// </summary>
        protected void FillSettingsWords(List<WeightedWordItem> settingsWords, CultureInfo lang, Dictionary<CultureInfo, string> words)
        {
            foreach (string word in View.WordUtilities.CutWords(words[lang]))
            {
                settingsWords.Add(new WeightedWordItem(word, 1f, lang));
            }
        }
        #endregion

        #region tooltip
        /// <summary>
        /// Length limit for each tooltip line. For example, "English : " is 10 characters, so up to
        /// 20 characters of words fit; a longer line is cut to its first 30 characters and gets
        /// "...".
        /// </summary>
        int _maxSubStringToolTipWidth = 30;
        string FormToolTip(Dictionary<CultureInfo, string> words)
        {
            StringBuilder tooltip = new StringBuilder();
            foreach (CultureInfo ci in words.Keys)
            {
                // One line per language, captioned with the culture's NativeName; AppendLine
                // leaves a trailing line break.
                tooltip.AppendLine(FormToolTipSubString(words, ci, ci.NativeName));
            }
            return tooltip.ToString();
        }

        string FormToolTipSubString(Dictionary<CultureInfo, string> words, CultureInfo language, string caption)
        {
            string res = caption + " : " + words[language];
            if (res.Length > _maxSubStringToolTipWidth)
            {
                return res.Substring(0, _maxSubStringToolTipWidth) + "...";
            }
            return res;
        }
        #endregion

        #region GetWordsRelative
        /// <summary>
        /// Joins the words of one language with single spaces. TrimStart drops the leading space of
        /// the first join: "a" gives " a", which becomes "a"; "b" then gives "a b". No matching
        /// words gives "".
        /// </summary>
        protected string GetWordsRelativeString(List<WeightedWordItem> settingsWords, CultureInfo lang)
        {
            string wordsRelative = "";
            foreach (WeightedWordItem word in settingsWords)
            {
                if (word.Language.Equals(lang))
                {
                    wordsRelative = (wordsRelative + " " + word.Word).TrimStart();
                }
            }
            return wordsRelative;
        }
        #endregion

        #region Language parse
        /// <summary>
        /// Builds one entry per distinct language in settings order; an empty list gives an empty
        /// dictionary.
        /// </summary>
        protected Dictionary<CultureInfo, string> FormLanguageToString(List<WeightedWordItem> weightedWords)
        {
            Dictionary<CultureInfo, string> words = new Dictionary<CultureInfo, string>();
            List<CultureInfo> uniqueLanguages = GetUniqueLanguages(weightedWords);
            foreach (CultureInfo ci in uniqueLanguages)
            {
                words.Add(ci, GetWordsRelativeString(weightedWords, ci));
            }
            return words;
        }

        List<CultureInfo> GetUniqueLanguages(List<WeightedWordItem> words)
        {
            List<CultureInfo> langs = new List<CultureInfo>();
            if (words.Count == 0)
            {
                return langs;
            }
            // The first language is seeded before the loop, so the loop finds it present and skips
            // it.
            langs.Add(words[0].Language);
            foreach (WeightedWordItem word in words)
            {
                TryAddLanguageAsUnique(word.Language, langs);
            }
            return langs;
        }

        /// <summary>
        /// Linear search using Equals, so languages that are equal but are separate instances count
        /// once.
        /// </summary>
        private static void TryAddLanguageAsUnique(CultureInfo lang, List<CultureInfo> languages)
        {
            foreach (CultureInfo lan in languages)
            {
                if (lan.Equals(lang))
                {
                    return;
                }
            }
            languages.Add(lang);
        }
        #endregion
    }

    public class OwnKeywordsSync : OwnWordsSync
    {
        protected override string _captionForm
        {
            get { return TranslationManager.GetString("Ralrilor.Digest.WordsForm", "keywordsCaption", "My keywords editor"); }
        }
        public OwnKeywordsSync(WordsForm form, ButtonItem button, IWin32Window owner)
            : base(form, button, owner)
        {
        }
        /// <summary>
        /// Rebuilds AdditionalKeywords from scratch with every language currently in the dialog.
        /// </summary>
        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            settings.AdditionalKeywords.Clear();
            foreach (CultureInfo ci in _form.Words.Keys)
            {
                FillSettingsWords(settings.AdditionalKeywords, ci, _form.Words);
            }
        }
        /// <summary>
        /// Converts the settings back into per-language strings and refreshes both the dialog view
        /// and the tooltip.
        /// </summary>
        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            _form.Words = FormLanguageToString(settings.AdditionalKeywords);
            _form.RefreshWordsView();
            SetButtonToolTip();
        }
    }
}

/*
 * A dialog for editing one text per language, keeping a working dictionary (_workWords) that the
 * text box edits and a committed dictionary (_words) that callers read through Words. The
 * constructor builds the language list from MorphoLoader and shows it in the list view. Switching
 * languages saves the box's text into _workWords under the old language and loads the new one.
 * Apply, or OK, or Yes at the closing prompt copies _workWords into a new _words and raises
 * WordsChanged if anything was typed. ShowDialog reloads _workWords from _words, so unapplied
 * edits are dropped between showings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using System.Globalization;
using Ralrilor.MorphologyLoader;

namespace Ralrilor.Digest
{
    public partial class WordsForm : Office2007Form
    {
        /// <summary>
        /// One entry in the language list; its Tag link lets the list view selection map back to a
        /// culture.
        /// </summary>
        class UserLanguage
        {
            public bool MorphologySupported;
            public CultureInfo Language;

            public string FlagFilePath;

            public UserLanguage()
            {
            }

            public UserLanguage(CultureInfo language, string flagFilePath, bool morphologySupported)
            {
                Language = language;
                FlagFilePath = flagFilePath;
                MorphologySupported = morphologySupported;
            }

            /// <summary>
            /// Gives the native culture name, which FormList uses as the list item text.
            /// </summary>
            public override string ToString()
            {
                return Language.NativeName;
            }
        }
        
        List<UserLanguage> _userLanguages = new List<UserLanguage>();

        Dictionary<CultureInfo, string> _words = new Dictionary<CultureInfo, string>();
        /// <summary>
        /// Holds edits not yet applied; _words is replaced only by a fresh clone, so the two never
        /// share a dictionary.
        /// </summary>
        Dictionary<CultureInfo, string> _workWords = new Dictionary<CultureInfo, string>();

        bool _changed;
        /// <summary>
        /// Set while the text box is reloaded for another language, so that programmatic change
        /// does not count as a user edit.
        /// </summary>
        bool _languageChanging;
        CultureInfo _currentLanguage = InvariantCultureInfo.Instance;

        public Dictionary<CultureInfo, string> Words
        {
            get { return _words; }
            // Starts from an empty string for every known language, then overlays the given
            // values, keeping keys that are not in the list. For example, a value holding only
            // German text gives German that text and every other listed language "". The caller's
            // dictionary is not kept.
            set 
            {
                _workWords = CreateEmptyWords();

                foreach(CultureInfo key in value.Keys)
                {
                    if (_workWords.ContainsKey(key))
                    {
                        _workWords[key] = value[key];
                    }
                    else
                    {
                        _workWords.Add(key, value[key]);
                    }
                }
                _words = MakeClone(_workWords); 
            }
          }

        public WordsForm()
        {
            InitializeComponent();

            // Each loaded morphology contributes its language; repeats are merged by
            // AddMorphologySupportedLanguage.
            for (int i = 0; i < MorphoLoader.Instance.Count; i++)
            {
                AddMorphologySupportedLanguage(MorphoLoader.Instance[i].Language);
            }

            _workWords = CreateEmptyWords();

            FormList();
            listView1.SelectedIndices.Add(0);
        }

        /// <summary>
        /// Hides the base ShowDialog and returns nothing; the caption becomes the window title and
        /// Apply starts disabled until the text changes.
        /// </summary>
        public void ShowDialog(IWin32Window owner, string caption)
        {
            _workWords = MakeClone(_words);
            
            RefreshWordsView();
            _changed = false;
            Text = caption;
            applyButton.Enabled = false;
            base.ShowDialog(owner);
        }

        public void RefreshWordsView()
        {
            try
            {
                // A current language with no entry throws KeyNotFoundException, which is
                // swallowed, so the box keeps its old text.
                textBoxX1.Text = _workWords[_currentLanguage];
            }
            catch
            {
            }
        }

        private void textBoxX1_TextChanged(object sender, EventArgs e)
        {
            if(_languageChanging == false)
            {
                _changed = true;
                applyButton.Enabled = true;
            }
        }

        public event EventHandler WordsChanged;
        protected virtual void OnWordsChanged(EventArgs args)
        {
            if (WordsChanged != null)
            {
                WordsChanged(this, args);
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The button's DialogResult closes the form after this handler, and because apply
            // clears _changed the closing prompt is skipped.
            applyButton_Click(null, null);
        }

        private Dictionary<CultureInfo, string> MakeClone(Dictionary<CultureInfo, string> words)
        {
            Dictionary<CultureInfo, string> clone = new Dictionary<CultureInfo, string>();
            foreach (CultureInfo key in words.Keys)
            {
                clone.Add(key, words[key]);
            }
            return clone;
        }

        private void applyButton_Click(object sender, EventArgs e)
        {

            // The visible language's text is stored first, since _workWords only takes a
            // language's text when the selection leaves it.
            _workWords[_currentLanguage] = textBoxX1.Text;
            _words = MakeClone(_workWords);
            if (_changed)
            {
                OnWordsChanged(new EventArgs());
            }
            _changed = false;
            applyButton.Enabled = false;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
        }

        private void WordsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_changed)
            {
                // The default button is No, so pressing Enter closes without saving; Cancel keeps
                // the dialog open.
                switch (MessageBox.Show(UserMessages.SaveWords, UserMessages.Warning, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2))
                {
                    case DialogResult.Yes:
                        applyButton_Click(null, null);
                        break;
                    case DialogResult.No:
                        break;
                    case DialogResult.Cancel:
                        e.Cancel = true;
                        break;
                }
            }
        }

        private void WordsForm_Load(object sender, EventArgs e)
        {
        }

        private void FormList()
        {
            listView1.Items.Clear();
            ListViewItem litem;
            foreach (UserLanguage lang in _userLanguages)
            {
                litem = new ListViewItem(lang.ToString());
                litem.Tag = lang;
                listView1.Items.Add(litem);
            }
        }

        private void WordsForm_Activated(object sender, EventArgs e)
        {
            textBoxX1.Focus();
            // Puts the caret after the last character.
            textBoxX1.SelectionStart = textBoxX1.Text.Length;
        }

        private void AddMorphologySupportedLanguages(List<CultureInfo> languages)
        {
            foreach (CultureInfo lang in languages)
            {
                AddMorphologySupportedLanguage(lang);
            }
        }

        private void AddMorphologySupportedLanguage(CultureInfo newLanguage)
        {
            // Every culture except the invariant one is recreated as AdvancedCultureInfo from its
            // LCID before the lookup and storage.
            if (CultureInfo.InvariantCulture.LCID != newLanguage.LCID)
            {
                newLanguage = new AdvancedCultureInfo(newLanguage.LCID);
            }

            UserLanguage lang = LanguageFind(_userLanguages, newLanguage);
            if (lang == null)
            {
                _userLanguages.Add(new UserLanguage(newLanguage, null, true));
                return;
            }
            // A language already listed is not added again; only its flag is set.
            lang.MorphologySupported = true;
        }

        Dictionary<CultureInfo, string> CreateEmptyWords()
        {
            Dictionary<CultureInfo, string> words = new Dictionary<CultureInfo, string>();

            foreach(UserLanguage lang in _userLanguages)
            {
                words.Add(lang.Language, "");
            }

            return words;
        }

        /// <summary>
        /// Linear search using Equals; returns null when no entry matches.
        /// </summary>
        static UserLanguage LanguageFind(List<UserLanguage> languages, CultureInfo language)
        {
            foreach (UserLanguage lang in languages)
            {
                if (lang.Language.Equals(language))
                {
                    return lang;
                }
            }
            return null;
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0)
            {
                return;
            }
            _languageChanging = true;

            UserLanguage selectedLanguage = (UserLanguage)listView1.SelectedItems[0].Tag;

            // The != operator compares references, so the current text is saved under the old
            // language only when a different culture object is selected. On the first switch the
            // old key is the invariant culture, whose entry the indexer adds if it is missing.
            if (_currentLanguage != selectedLanguage.Language)
            {
                _workWords[_currentLanguage] = textBoxX1.Text;
                _currentLanguage = selectedLanguage.Language; 
                textBoxX1.Text = _workWords[selectedLanguage.Language];
            }

            _languageChanging = false;
        }
    }
}

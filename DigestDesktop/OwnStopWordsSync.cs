/*
 * Connects the stop-words editor form to the text-processing settings. Reading clears the local
 * stop-word collection and refills it language by language from the form's word map. Writing
 * converts the settings' stop words back into that map, redraws the word list and updates the
 * button tooltip.
 */
using System.Windows.Forms;
using Zenvavan.Ralrilor.Digest.Client;
using Zenvavan.Ralrilor.GenericDigest;
using Zenvavan.Texts.TextProcessing;
using Evmenex.Controls;
using DevComponents.DotNetBar;

namespace Ralrilor.Digest
{
    internal class OwnStopWordsSync:OwnWordsSync
    {
        protected override string _captionForm
        {
            get { return TranslationManager.GetString("Ralrilor.Digest.WordsForm", "stopwordsCaption", "My stopwords editor"); }
        }

        public OwnStopWordsSync(WordsForm form, ButtonItem button, IWin32Window owner)
            : base(form, button, owner)
        {
        }

        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            // Clearing first means words removed in the editor do not survive in the settings.
            settings.LocalStopWords.Clear();
            foreach (var lng in _form.Words.Keys)
            {
                FillSettingsWords(settings.LocalStopWords, lng, _form.Words);
            }
        }

        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            _form.Words = FormLanguageToString(settings.LocalStopWords);
            _form.RefreshWordsView();
            SetButtonToolTip();
        }
    }
}

/*
 * View state that ties a ribbon button, a panel and a translated title together. Activating it
 * checks the button, shows the panel and sets the title, and unactivating it reverses these.
 * Language changes reload the title from the translation manager under the "ProcessedInfoState"
 * section and the given element. The constructor title is the fallback.
 */
using System;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Ralrilor.Digest
{    
    class ProcessedInfoState : BaseItemState
    {
        private ButtonItem _button;
        private Control _browser;
        private DevComponents.DotNetBar.Controls.ReflectionLabel _titleLabel;
        private string _title;
        
        private readonly string _section = "ProcessedInfoState";
        private readonly string _element = "";        
        private readonly string _defaultTitle = "";       // Запасное наименование

        public ProcessedInfoState(ButtonItem button, Control browser, DevComponents.DotNetBar.Controls.ReflectionLabel titleLable, string title, string element)
        {
            _button = button;
            _browser = browser;            
            _titleLabel = titleLable;
            _title = title;
            _defaultTitle = title;
            _element = element;

            // The subscription is to a static event, so every instance created keeps receiving
            // language changes.
            Evmenex.Controls.TranslationManager.LanguageChanged += new EventHandler(TranslationManager_LanguageChanged);
        }

        void TranslationManager_LanguageChanged(object sender, EventArgs e)
        {
            // The label is updated at once only while the state is active; otherwise the new title
            // is shown on the next Activate.
            _title = Evmenex.Controls.TranslationManager.GetString(_section, _element, _defaultTitle);            
            if (Active)
            {
                _titleLabel.Text = _title;
            }
        }

        public override void Activate()
        {
            // The Active guard makes repeated Activate calls do nothing after the first one.
            if (!Active)
            {
                base.Activate();
                _button.Checked = true;
                _browser.Visible = true;
                _titleLabel.Text = _title;
            }
        }

        public override void Unactivate()
        {
            if (Active)
            {
                _button.Checked = false;
                _browser.Visible = false;
            }
            // The base Unactivate always runs, even when the state was already inactive.
            base.Unactivate();
        }
    }
}

/*
 * Tracks which named template the current settings came from. SetTemplate loads the template
 * through the TemplatesManager, pushes it to the view through the SettingsSyncManager, records its
 * name and raises TemplateChanged. After that, any SettingsChanged from the manager sets the name
 * back to null and raises TemplateChanged with null, so listeners learn that no template is
 * current.
 */
using System;

namespace Ralrilor.Digest
{
    public class TemplatesSync
    {
        public event TemplateEventHandler TemplateChanged;

        protected virtual void OnTemplateChanged(TemplateEventArgs args)
        {
            if (TemplateChanged != null)
                TemplateChanged(this, args);
        }

        public delegate void TemplateEventHandler(object sender, TemplateEventArgs args);

        public class TemplateEventArgs : EventArgs
        {
            public readonly string Name;

            public TemplateEventArgs(string name)
            {
                this.Name = name;
            }
        }

        private string _currentTemplate;

        private TemplatesManager _templateManager;

        private SettingsSyncManager _settingsManager;

        public string CurrentProfileTemplate
        {
            get { return _currentTemplate; }
        }

        public TemplatesSync(TemplatesManager templateManager, SettingsSyncManager settingsManager)
        {
            this._templateManager = templateManager;
            this._settingsManager = settingsManager;
        }

        public void SetTemplate(string name)
        {
            // Detached while the template is loaded and pushed to the view so that a
            // SettingsChanged raised during that step does not reset _currentTemplate; it is
            // attached again at the end.
            _settingsManager.SettingsChanged -= new EventHandler(_settingsManager_SettingsChanged);
            TextProcessParams param = null;
            try
            {
                param = _templateManager.LoadTemplate(name);
                _settingsManager.SetTextSettingsToView(param);
                _currentTemplate = name;
            }
            catch { _currentTemplate = null; }
            // Raised on both success and failure; after a failed load or apply, the event carries
            // null.
            this.OnTemplateChanged(new TemplateEventArgs(_currentTemplate));
            _settingsManager.SettingsChanged += new EventHandler(_settingsManager_SettingsChanged);
        }

        private void _settingsManager_SettingsChanged(object sender, EventArgs e)
        {
            _currentTemplate = null;
            this.OnTemplateChanged(new TemplateEventArgs(null));
        }
    }
}

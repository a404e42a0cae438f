/*
 * Dialog that lists settings templates and lets the user delete, rename, save or install them. The
 * first list item wraps the settings passed to ShowDialog, and the templates from TemplatesManager
 * follow it. Selecting an item loads its settings into the browser and enables buttons by template
 * kind. After a delete, rename or save, the manager is refreshed, the list is rebuilt and an item
 * is reselected by name. Save and install set ActiveProfileName and NeedReloadSettings for the
 * caller to read once the dialog closes.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Evmenex.Controls;

namespace Ralrilor.Digest
{
    partial class ProfileManagerForm : Office2007Form
    {
        /// <summary>
        /// Static, so it is shared by every instance and replaced on each call to the
        /// three-argument ShowDialog. Save and install both use it.
        /// </summary>
        static TemplatesManager.CurrentSettingsTemplate _currentSettingsTemplate;
        TemplatesManager _templateManager;
        string _activeProfileName;
        public string ActiveProfileName { get { return _activeProfileName; } }

        /// <summary>
        /// Only save and install set this to true, and nothing here resets it.
        /// </summary>
        bool _needReloadSettings;
        public bool NeedReloadSettings
        {
            get { return _needReloadSettings; }
        }

        #region Constructor/dispose
        /// <summary>
        /// _templateManager stays null with this constructor, and FormList and the button handlers
        /// dereference it.
        /// </summary>
        public ProfileManagerForm()
        {
            InitializeComponent();
        }
        public ProfileManagerForm(TemplatesManager templateManager)
        {
            InitializeComponent();
            _templateManager = templateManager;
        }
        /// <summary>
        /// Display dialog box.
        /// </summary>
        public void ShowDialog(IWin32Window owner, TextProcessParams settings, string profileName)
        {
            // The wrapper is created before FormList, because FormList puts it at index 0.
            _currentSettingsTemplate = new TemplatesManager.CurrentSettingsTemplate(settings);
            _activeProfileName = profileName;
            FormList();
            ShowDialog(owner);
        }
        #endregion

        void FormList()
        {
            templatesListBox.Items.Clear();

            // SetName and the selection handler cast every item to Template, including this one.
            templatesListBox.Items.Add(_currentSettingsTemplate);
            foreach (TemplatesManager.Template template in _templateManager.Templates)
            {
                templatesListBox.Items.Add(template);
            }
        }

        private void templatesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
            // With no selection, the as-cast yields null and the resulting exception is swallowed,
            // leaving the browser and buttons unchanged.
            settingsBrowser1.ShowTextProcessingParams((templatesListBox.SelectedItem as TemplatesManager.Template).Load());
            if (templatesListBox.SelectedItem is TemplatesManager.CurrentSettingsTemplate)
            {
                CurrentProfileSelected();
                return;
            }
            // Default and last-used templates can only be installed.
            if ((templatesListBox.SelectedItem is TemplatesManager.DefaultTemplate) || (templatesListBox.SelectedItem is TemplatesManager.LastUsedTemplate))
            {
                SystemProfileSelected();
                return;
            }
            // Any other item is treated as a user template.
            MyProfileSelected();
            }
            catch
            {
            }
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                UserTemplateInteractor.DeleteTemplate((templatesListBox.SelectedItem as TemplatesManager.Template).FileNameWithoutExtention, _templateManager);
                // After a deletion, selects the template whose file name matches "default", if
                // there is one.
                Refresh("default");
            }
            catch
            { }
        }

        /// <summary>
        /// The order matters: reload the manager, rebuild the list, then reselect. Setting
        /// SelectedItem raises SelectedIndexChanged, which refreshes the browser and buttons.
        /// </summary>
        void Refresh(string activeName)
        {
            _templateManager.Refresh();
            FormList();
            SetName(activeName);
        }

        void SetName(string name)
        {
            foreach(TemplatesManager.Template template in templatesListBox.Items)
            {
                // There is no break, so if several names match, the last one stays selected. If
                // none match, nothing is selected.
                if (TemplatesManager.Template.EqualsFileNames(template.FileNameWithoutExtention, name))
                {
                    templatesListBox.SelectedItem = template;
                }
            }
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            try
            {
                string newName = UserTemplateInteractor.RenameTemplate
                                                        (new TemplateNameForm(), 
                                                         (templatesListBox.SelectedItem as TemplatesManager.Template).FileNameWithoutExtention, 
                                                         _templateManager);
                // A null or empty name leaves the list untouched.
                if (!String.IsNullOrEmpty(newName))
                {
                    Refresh(newName);
                }
            }
            catch
            { }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                string newName = UserTemplateInteractor.SaveTemplate(new TemplateNameForm(), _templateManager, _currentSettingsTemplate.Settings);
                if (!String.IsNullOrEmpty(newName))
                {
                    Refresh(newName);
                    // Reads the name from the item Refresh just selected. If none was selected,
                    // the exception is swallowed before _needReloadSettings is set.
                    _activeProfileName = (templatesListBox.SelectedItem as TemplatesManager.Template).FileNameWithoutExtention;
                    _needReloadSettings = true;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Disables all four buttons.
        /// </summary>
        void NoProfile()
        {
            deleteButton.Enabled = false;
            saveButton.Enabled = false;
            installButton.Enabled = false;
            renameButton.Enabled = false;
        }

        void SystemProfileSelected()
        {
            deleteButton.Enabled = false;
            saveButton.Enabled = false;
            installButton.Enabled = true;
            renameButton.Enabled = false;
        }

        void CurrentProfileSelected()
        {
            deleteButton.Enabled = false;
            saveButton.Enabled = true;
            installButton.Enabled = false;
            renameButton.Enabled = false;
        }

        void MyProfileSelected()
        {
            deleteButton.Enabled = true;
            saveButton.Enabled = false;
            installButton.Enabled = true;
            renameButton.Enabled = true;
        }

        private void installButton_Click(object sender, EventArgs e)
        {
            try
            {
            // Replaces the wrapped current settings, so selecting the first item afterwards shows
            // the installed settings. This handler reports failures in a message box, while the
            // others swallow them.
            _currentSettingsTemplate.Settings = (templatesListBox.SelectedItem as TemplatesManager.Template).Load();
            _activeProfileName = (templatesListBox.SelectedItem as TemplatesManager.Template).FileNameWithoutExtention;
            _needReloadSettings = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}

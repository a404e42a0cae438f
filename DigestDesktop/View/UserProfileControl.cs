/*
 * Lists the setting profiles in a list box, with an entry first that holds the settings currently
 * in the view, followed by every template from the templates manager. Selecting an entry loads its
 * settings into the settings browser for display. It also enables only the buttons that fit its
 * kind: Save for the current entry, Install for system profiles, and Install, Rename and Delete
 * for the user's own profiles. The list is rebuilt each time the control becomes visible and after
 * every save, rename or delete, so it always reflects the shared settings sync manager and the
 * template files.
 */
using System;
using System.Windows.Forms;
using Evmenex.Controls;


namespace Ralrilor.Digest.View
{
    public partial class UserProfileControl : UserControl
    {
        private TemplatesManager _templateManager;
        private SettingsSyncManager _settingsManager;
        /// <summary>
        /// Built fresh on each list rebuild from the view's settings; Install replaces its Settings
        /// with the chosen template's.
        /// </summary>
        private TemplatesManager.CurrentSettingsTemplate _currentSettingsTemplate; 

        public UserProfileControl(TemplatesManager templateManager, SettingsSyncManager settingsSyncManager)
        {
            InitializeComponent();
            _templateManager = templateManager;
            _settingsManager = settingsSyncManager;
            // The list is still empty here, so nothing is selected; it is filled when the control
            // becomes visible.
            SelectItem(0);
        }
        private void FormList()
        {
            templatesListBox.Items.Clear();
            // Reads the settings from every page registered with the sync manager into a new
            // params object.
            TextProcessParams param = new TextProcessParams();
            _settingsManager.GetTextSettingsFromView(param);
            _currentSettingsTemplate = new TemplatesManager.CurrentSettingsTemplate(param);
            templatesListBox.Items.Add(_currentSettingsTemplate);
            foreach (TemplatesManager.Template template in _templateManager.Templates)
            {
                templatesListBox.Items.Add(template);
            }
            // Clear resets the selection to -1, so selecting index 0 always raises
            // SelectedIndexChanged, which shows the current settings and enables Save.
            SelectItem(0);
            if (templatesListBox.CanFocus)
                templatesListBox.Focus();
        }

        private void UserProfileControl_Load(object sender, EventArgs e)
        {
        }

        private void UserProfileControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                FormList();
            }
        }

        private void templatesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Every entry is treated as a Template. With no selection, the cast yields null
                // and the call throws; the catch leaves the buttons as they were.
                settingsBrowser1.ShowTextProcessingParams((templatesListBox.SelectedItem as TemplatesManager.Template).Load());
                // The current-settings check comes first, ahead of the system-profile kinds, and
                // any other entry counts as the user's own profile.
                if(templatesListBox.SelectedItem is TemplatesManager.CurrentSettingsTemplate)
                    CurrentProfileSelected();
                else if (templatesListBox.SelectedItem is TemplatesManager.DefaultTemplate ||
                    templatesListBox.SelectedItem is TemplatesManager.LastUsedTemplate)
                    SystemProfileSelected();
                else
                    MyProfileSelected();
            }
            catch
            {
            }
        }
        private void NoProfile()
        {
            deleteButton.Enabled = false;
            saveButton.Enabled = false;
            installButton.Enabled = false;
            renameButton.Enabled = false;
        }
        private void SystemProfileSelected()
        {
            deleteButton.Enabled = false;
            saveButton.Enabled = false;
            installButton.Enabled = true;
            renameButton.Enabled = false;
        }
        private void CurrentProfileSelected()
        {
            deleteButton.Enabled = false;
            saveButton.Enabled = true;
            installButton.Enabled = false;
            renameButton.Enabled = false;
        }
        private void MyProfileSelected()
        {
            deleteButton.Enabled = true;
            saveButton.Enabled = false;
            installButton.Enabled = true;
            renameButton.Enabled = true;
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Returns the accepted name, or null when the user cancels, in which case the list
                // is left alone.
                string name = UserTemplateInteractor.SaveTemplate(new TemplateNameForm(), _templateManager, _currentSettingsTemplate.Settings);
                if (!string.IsNullOrEmpty(name))
                    Refresh(name);
            }
            catch { }
        }
        private void Refresh(string activeName)
        {
            // Reloads the templates, rebuilds the list (which reselects index 0), and then moves
            // the selection to the named entry if one matches.
            _templateManager.Refresh();
            FormList();
            SetName(activeName);
        }
        private void SetName(string name)
        {
            // Every entry is compared, so if more than one matches, the last match stays selected;
            // with no match, the first entry stays selected.
            foreach (TemplatesManager.Template templ in templatesListBox.Items)
            {
                if (TemplatesManager.Template.EqualsFileNames(templ.FileNameWithoutExtention, name))
                    templatesListBox.SelectedItem = templ;
            }
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The selected profile's file name serves both as the old name and as the text the
                // name dialog starts with.
                string name = UserTemplateInteractor.RenameTemplate(new TemplateNameForm(),
                    (templatesListBox.SelectedItem as TemplatesManager.Template).FileNameWithoutExtention, _templateManager);
                if (!string.IsNullOrEmpty(name))
                    Refresh(name);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
        private void deleteButton_Click(object sender, EventArgs e)
        {
            try
            {
                UserTemplateInteractor.DeleteTemplate((templatesListBox.SelectedItem as TemplatesManager.Template).FileNameWithoutExtention, _templateManager);
                // After a delete, the selection moves to the entry whose file name matches
                // "default", if there is one.
                Refresh("default");
            }
            catch { }
        }

        private void installButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads the selected template, keeps it as the current entry's settings, and
                // pushes it to every settings page through the sync manager.
                _currentSettingsTemplate.Settings= (templatesListBox.SelectedItem as TemplatesManager.Template).Load();
                _settingsManager.SetTextSettingsToView(_currentSettingsTemplate.Settings);
            }
            catch (Exception ex)
            { MessageBox.Show(ex.Message, UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }
        /// <summary>
        /// Selects an index only when it lies within the list's range; for any other number,
        /// including those on an empty list, nothing changes.
        /// </summary>
        private void SelectItem(int number)
        {
            for (int i = 0; i < templatesListBox.Items.Count; i++)
            {
                if (number == i)
                { templatesListBox.SelectedIndex = i; break; }
            }
        }
    }
}

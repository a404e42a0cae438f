/*
 * Hosts the settings dialog's pages as one stack of controls that all fill the space beside a
 * navigation list, each starting hidden behind its own state object. Choosing a caption in the
 * list activates that page. Every page is also wrapped in a sync object and registered with one
 * settings sync manager, so reading TextProcessParams gathers values from all pages and writing it
 * spreads values to all pages. The profiles page gets the same templates manager and sync manager,
 * so its saves and installs act on these same pages.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Evmenex.Controls;

namespace Ralrilor.Digest.View.ProccessParamsDialog
{
    public partial class SettingsNavigator : UserControl
    {
        /// <summary>
        /// Collects the state object of every page.
        /// </summary>
        private NavigationManager _manager = new NavigationManager();

        private TemplatesManager _templateManager;
        private SettingsSyncManager _settingsManager;
        private NetworkSettings _networkSettings;

        public TextProcessParams TextProcessParams
        {
            // Returns a new object each time, filled from the pages' current values and the kept
            // word lists, so changing it does not change the pages.
            get
            {
                TextProcessParams param = new TextProcessParams();
                _settingsManager.GetTextSettingsFromView(param);
                return param;
            }
            set
            {
                _settingsManager.SetTextSettingsToView(value);
            }
        }
        public ClientTCPConnectionSettings TCPConnectionSettings
        {
            get
            {
                // Reads and writes pass straight through to the network settings page created in
                // FormSettings.
                return _networkSettings.Settings;
            }
            set
            {
                _networkSettings.Settings = value;
            }
        }
        public TemplatesManager TemplateManager
        {
            get { return _templateManager; }
        }
        /// <summary>
        /// Field initializers run before the constructor body, so these captions are set by the
        /// time FormSettings uses them.
        /// </summary>
        string requisitionsCaption = "Requisitions";
        string conversionCaption = "Conversion";
        string networkSettingsCaption = "Network settings";
        string templatesCaption = "Templates";


        public SettingsNavigator()
        {
            InitializeComponent();

            FormSettings();
            SetFirstItem();
        }
        private void FormSettings()
        {
            // Both managers must exist before any FormElement call, because every page is
            // registered with _settingsManager and the profiles page receives both.
            _templateManager = new TemplatesManager(IOSync.CurrentDataDirectory);
            _settingsManager = new SettingsSyncManager();
            _settingsManager.AddItem(new WordListsSync());

            // The add order sets the list order; SetFirstItem then opens "Requisitions".
            navigationListBox.Items.Add(FormElement(requisitionsCaption, new RequisitionsControl()));
            navigationListBox.Items.Add(FormElement(conversionCaption, new ConversionControl()));
            navigationListBox.Items.Add(FormElement(templatesCaption, new UserProfileControl(_templateManager,_settingsManager))); 

            _networkSettings = new NetworkSettings();
            navigationListBox.Items.Add(FormElement(networkSettingsCaption, _networkSettings));
        }
        private void SetFirstItem()
        {
            try
            {
                // Selecting an item raises SelectedIndexChanged, which activates that page; on an
                // empty list, Items[0] throws and the catch leaves nothing selected.
                navigationListBox.SelectedItem = navigationListBox.Items[0];
            }
            catch { }
        }
        /// <summary>
        /// The page is registered three times: as a state with the navigation manager, as a sync
        /// item with the settings manager, and as a caption in the list.
        /// </summary>
        private SettignsElement FormElement(string caption, Control control)
        {
            BaseItemState state=AddControl(control);
            _manager.AddItem(state);

            SettingsControlSync sync = new SettingsControlSync(control);
            _settingsManager.AddItem(sync);

            return new SettignsElement(caption, state);
        }
        private BaseItemState AddControl(Control control)
        {
            Controls.Add(control);
            control.Dock = DockStyle.Fill;
            // Windows Forms docks controls from the back of the z-order to the front, so a page at
            // the front fills only the space the left-docked list leaves free.
            control.BringToFront();

            ControlState  state = new ControlState(control);
            // Each page starts inactive until its caption is selected.
            state.Unactivate();

            return state;
        }
        private void navigationListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (navigationListBox.SelectedItem != null &&
                navigationListBox.SelectedItem is SettignsElement)
            {
                (navigationListBox.SelectedItem as SettignsElement).State.Activate();
            }
        }
        /// <summary>
        /// Keeps the user's word lists, which no page shows, from the settings last set to the pages.
        /// </summary>
        private class WordListsSync : BaseItemSync
        {
            private TextProcessParams _settings = new TextProcessParams();
            public override void SetTextSettingsToView(TextProcessParams settings)
            {
                _settings = settings;
            }
            public override void GetTextSettingsFromView(TextProcessParams settings)
            {
                settings.AdditionalKeywords = new List<WeightedWordItem>(_settings.AdditionalKeywords);
                settings.LocalStopWords = new List<WeightedWordItem>(_settings.LocalStopWords);
            }
        }
        private class SettignsElement
        {
            string _Caption;
            public readonly BaseItemState State;
            public SettignsElement(string caption, BaseItemState state)
            {
                _Caption = caption;
                State = state;
            }
            /// <summary>
            /// The ListBox displays an item through ToString, so the caption is what the user sees.
            /// </summary>
            public override string ToString()
            {
                return _Caption;
            }
        }
    }
}

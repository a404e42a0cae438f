/*
 * Builds the desktop's main window in code and wires its parts together. These are the ribbon of
 * buttons, check boxes and inputs, the source list with its preview browser, and the result panel
 * with its tree and browser. The constructor links the views to navigation states, to the settings
 * synchronizers that map controls to processing parameters, to the profile templates and gallery,
 * and to the digest server connection. It then restores zoom and recent files and adds files from
 * the command line or a remoting client. Make digest passes the listed files and current
 * parameters to the processing dialog and shows any new result. Closing saves the last-used
 * template, recent files and zoom.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using Evmenex.Controls;
using Iveonik.Controls;
using Ralrilor.Digest.Properties;
using Ralrilor.Digest.View;

namespace Ralrilor.Digest
{
	/// <summary>
	/// The main window of the desktop: the sources, the "make digest" button, and the result as a
	/// navigation tree beside its pages.
	/// </summary>
	public class MainForm : Office2007Form
	{
		private FlowLayoutPanel ribbonPanel;
		private ButtonItem addFilesButton;
		private ButtonItem pasteButton;
		private ButtonItem removeButton;
		private ButtonItem sourcesButton;
		private ButtonItem resultButton;
		private ButtonItem makeDigestButton;
		private ButtonItem digestButton;
		private ButtonItem keywordsButton;
		private ButtonItem entitiesButton;
		private ButtonItem sourceButton;
		private CheckBoxItem digestCheckBox;
		private CheckBoxItem keywordsCheckBox;
		private CheckBoxItem entitiesCheckBox;
		private CheckBoxItem sourceCheckBox;
		private CheckBoxItem relativeSizeCheckBox;
		private CheckBoxItem absoluteSizeCheckBox;
		private IntegerInput relativeSizeInput;
		private IntegerInput absoluteSizeInput;
		private CheckBoxItem setExpressionsCheckBox;
		private CheckBoxItem autoKeywordsCheckBox;
		private IntegerInput keywordsNumberInput;
		private CheckBoxItem preferVectorCheckBox;
		private CheckBoxItem vectorOnlyCheckBox;
		private CheckBoxItem preferOcrCheckBox;
		private CheckBoxItem ocrOnlyCheckBox;
		private CheckBoxItem dosFormattingCheckBox;
		private CheckBoxItem unicodeNormalizeCheckBox;
		private ButtonItem myKeywordsButton;
		private ButtonItem myStopWordsButton;
		private GalleryContainer profilesGallery;
		private ButtonItem profileManagerButton;
		private ButtonItem settingsButton;
		private GalleryContainer recentFilesMenu;
		private GalleryContainer languageMenu;
		private ButtonItem checkUpdatesButton;
		private ButtonItem helpButton;
		private ButtonItem aboutButton;
		private TranslationAgent translationAgent;
		private ReflectionLabel titleLabel;
		private FileListControl fileList;
		private WebbrowserIS sourceBrowser;
		private SplitContainer resultPanel;
		private DigestTreeView digestTreeView;
		private WebbrowserIS resultBrowser;

		private NavigationManager navigationManager = new NavigationManager();
		private SourcesState sourcesState;
		private ProcessedInfoState processedInfoState;
		private ResultViewer resultViewer;
		private ProxyProcessorAsync proxyProcessorAsync;
		private LanroRaForm lanroRaForm;
		private ClientTCPConnectionSettings connectionSettings;
		private SettingsSyncManager settingsSyncManager = new SettingsSyncManager();
		private TemplatesManager templatesManager;
		private TemplatesSync templatesSync;
		private GalleryProfilesSync galleryProfilesSync;
		private Stack<string> recentFiles = new Stack<string>();
		private DesktopSettings desktopSettings = new DesktopSettings();
		private NetRemotingServer remotingServer;

		private static readonly string RecentFilesPath = Path.Combine(IOSync.DesktopDataDirPath, RecentFilesSaver.FileName);
		private static readonly string DesktopSettingsPath = Path.Combine(IOSync.DesktopDataDirPath, DesktopSettings.FileName);
		/// <summary>
		/// Caps the number of distinct entries in the recent-files menu, and is passed to the saver
		/// on closing.
		/// </summary>
		private const int RecentFilesCount = 10;

		public MainForm()
			: this(new string[0])
		{
		}

		public MainForm(string[] args)
		{
			InitializeComponent();
			new SettingsFormManager(Path.Combine(IOSync.DesktopDataDirPath, SettingsFormManager.DesktopFileName)).AddForm(this);

			sourcesState = new SourcesState(sourceBrowser, fileList, titleLabel, "Sources ");
			processedInfoState = new ProcessedInfoState(resultButton, resultPanel, titleLabel, "Digest", "DigestTitle");
			navigationManager.AddItem(sourcesState);
			navigationManager.AddItem(processedInfoState);
			sourcesState.Activate();
			resultViewer = new ResultViewer(digestTreeView, resultBrowser);

			proxyProcessorAsync = new ProxyProcessorAsync();
			// If loading yields null, default settings are used instead. SetConnection must come
			// after proxyProcessorAsync is created, because it sets that object's transport.
			SetConnection(ClientTCPConnectionSettings.LoadFromFile(
				ClientTCPConnectionSettings.OptionsFilePath, typeof(ClientTCPConnectionSettings)) ?? new ClientTCPConnectionSettings());
			lanroRaForm = new LanroRaForm(proxyProcessorAsync, Assembly.GetExecutingAssembly());

			// The digest, keywords, entities and source check boxes and toggle buttons go to two
			// synchronizers, each taking the other group as its partner.
			settingsSyncManager.AddItem(new RequisitionsCheckBoxSync(digestCheckBox, keywordsCheckBox, entitiesCheckBox, sourceCheckBox,
				digestButton, keywordsButton, entitiesButton, sourceButton));
			settingsSyncManager.AddItem(new RequisitionsButtonsSync(digestButton, keywordsButton, entitiesButton, sourceButton,
				digestCheckBox, keywordsCheckBox, entitiesCheckBox, sourceCheckBox));
			settingsSyncManager.AddItem(new DigestSettingsSync(relativeSizeCheckBox, absoluteSizeCheckBox, relativeSizeInput, absoluteSizeInput, digestCheckBox));
			settingsSyncManager.AddItem(new KeywordsSettingsSync(setExpressionsCheckBox, autoKeywordsCheckBox, keywordsNumberInput, keywordsCheckBox));
			settingsSyncManager.AddItem(new ConversionRadioButtonsSync(preferVectorCheckBox, vectorOnlyCheckBox, preferOcrCheckBox, ocrOnlyCheckBox));
			settingsSyncManager.AddItem(new PreprocessingCheckBoxSync(dosFormattingCheckBox, unicodeNormalizeCheckBox));
			settingsSyncManager.AddItem(new OwnKeywordsSync(new WordsForm(), myKeywordsButton, this));
			settingsSyncManager.AddItem(new OwnStopWordsSync(new WordsForm(), myStopWordsButton, this));

			// Must be set before the templates manager, which is built from this directory.
			IOSync.CurrentDataDirectory = IOSync.DesktopDataDirPath;
			templatesManager = new TemplatesManager(IOSync.CurrentDataDirectory);
			templatesSync = new TemplatesSync(templatesManager, settingsSyncManager);
			galleryProfilesSync = new GalleryProfilesSync(profilesGallery, templatesManager);
			// A gallery click goes to templatesSync.SetTemplate, and templatesSync's change event
			// checks the matching gallery button, so gallery and settings follow one another.
			galleryProfilesSync.TemplateChanged += new TemplatesSync.TemplateEventHandler(galleryProfilesSync_TemplateChanged);
			templatesSync.TemplateChanged += new TemplatesSync.TemplateEventHandler(templatesSync_TemplateChanged);
			// Falls back to the default template when the last-used name is no longer among the
			// templates.
			templatesSync.SetTemplate(templatesManager.ContainName(TemplatesManager.LastUsedTemplate.Name)
				? TemplatesManager.LastUsedTemplate.Name : TemplatesManager.DefaultTemplate.DefaultFileName);

			if (File.Exists(DesktopSettingsPath))
				desktopSettings = (DesktopSettings)BaseSerializator.LoadFromFile(DesktopSettingsPath, typeof(DesktopSettings));
			// Without a settings file, the zoom is whatever a new DesktopSettings holds.
			resultBrowser.FontSize = desktopSettings.Zoom;
			if (File.Exists(RecentFilesPath))
				recentFiles = new RecentFilesSaver().LoadListFiles(RecentFilesPath);
			UpdateRecentFilesMenu();
			foreach (string language in TranslationManager.GetLanguages())
				languageMenu.SubItems.Add(NewButton(language, null, languageButton_Click));

			// With a remoting channel in the arguments, a server starts whose clients can send
			// text into the source list.
			if (CommandLineFileExtractor.IsNetRemoting(args))
			{
				remotingServer = new NetRemotingServer(CommandLineFileExtractor.GetRemoteChannelName(args));
				remotingServer.GetDataFromClient += new NetRemotingServer.DataFromClientEventHandler(remotingServer_GetDataFromClient);
				remotingServer.Start();
			}
			IEnumerable<string> files = CommandLineFileExtractor.GetFileFromDigestCommandLine(args);
			if (files != null)
				AddFiles(files);
		}

		/// <summary>
		/// Puts into the source list the files whose format the converters support, and remembers them.
		/// </summary>
		private void AddFiles(IEnumerable<string> files)
		{
			// The checker reads its XML on every call, so a missing or unreadable mask file throws
			// IOException here.
			FormatSupportChecker checker = new FormatSupportChecker(FormatSupportChecker.FilePath);
			List<string> supported = new List<string>();
			foreach (string file in files)
				if (checker.IsSupportedFormat(new string[] { file }))
					supported.Add(Path.GetFullPath(file));
			fileList.AddFiles(supported);
			// Pushed onto a stack, so the file added last is listed first in the recent menu.
			foreach (string file in supported)
				recentFiles.Push(file);
			UpdateRecentFilesMenu();
		}

		private void UpdateRecentFilesMenu()
		{
			recentFilesMenu.SubItems.Clear();
			List<string> shown = new List<string>();
			// Duplicates keep only their most recent position: after pushes of a, b, a, the stack
			// lists a, b, a and the menu shows a, b.
			foreach (string file in recentFiles)
				if (!shown.Contains(file) && shown.Count < RecentFilesCount)
				{
					shown.Add(file);
					recentFilesMenu.SubItems.Add(NewButton(file, null, recentFileButton_Click));
				}
		}

		/// <summary>
		/// The settings that "make digest" sends.
		/// </summary>
		protected virtual TextProcessParams GetTextProcessParams()
		{
			TextProcessParams settings = new TextProcessParams();
			// A fresh object on each call, filled from the current state of the controls.
			settingsSyncManager.GetTextSettingsFromView(settings);
			return settings;
		}

		/// <summary>
		/// The digest server that the next digest goes to.
		/// </summary>
		private void SetConnection(ClientTCPConnectionSettings connection)
		{
			connectionSettings = connection;
			// Only the transport of the existing proxy is replaced, so lanroRaForm, which holds
			// that proxy, uses the new server.
			proxyProcessorAsync.Transport = new TCPDigestTransport(connection.ServerAddress, connection.PortNumber);
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// The current control settings become the last-used template, which the constructor
			// selects on the next start.
			templatesManager.SaveSettingsAsTemplate(TemplatesManager.LastUsedTemplate.Name, GetTextProcessParams());
			new RecentFilesSaver().SaveFiles(RecentFilesPath, recentFiles, RecentFilesCount);
			desktopSettings.Zoom = resultBrowser.FontSize;
			desktopSettings.SaveToFile(DesktopSettingsPath);
			base.OnFormClosing(e);
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Runs after base.OnShown, so the window is already visible when the update check
			// starts.
			UpdateReminder.AutoCheckForUpdates();
		}

		/// <summary>
		/// Builds every control in code. The order of Controls.Add sets docking: the ribbon panel,
		/// added last, takes the top edge first and the title label sits below it. The file list
		/// takes the left side, and the two Fill panels share what remains.
		/// </summary>
		private void InitializeComponent()
		{
			addFilesButton = NewButton("Add files", Resources.dd_toolbar_icons_open_sources_32, addFilesButton_Click);
			pasteButton = NewButton("Paste", Resources.dd_toolbar_icons_paste_append, pasteButton_Click);
			removeButton = NewButton("Remove sources", Resources.dd_toolbar_icons_source_32, removeButton_Click);
			sourcesButton = NewButton("Sources", Resources.dd_toolbar_icons_file, sourcesButton_Click);
			resultButton = NewButton("Result", Resources.dd_toolbar_icons_open_digest_32, resultButton_Click);
			makeDigestButton = NewButton("Make digest", Resources.dd_toolbar_icons_make_digest, makeDigestButton_Click);
			makeDigestButton.Enabled = false;
			digestButton = NewToggle("Digest", Resources.dd_toolbar_icons_make_digest1);
			keywordsButton = NewToggle("Keywords", Resources.dd_toolbar_icons_keywords_32);
			entitiesButton = NewToggle("Entities", Resources.dd_toolbar_icons_elemets_of_interest_32);
			sourceButton = NewToggle("Source", Resources.dd_toolbar_icons_source_321);
			digestCheckBox = NewCheckBox("Digest", false);
			keywordsCheckBox = NewCheckBox("Keywords", false);
			entitiesCheckBox = NewCheckBox("Named entities", false);
			sourceCheckBox = NewCheckBox("Source", false);
			relativeSizeCheckBox = NewCheckBox("Percent", true);
			relativeSizeInput = NewInput(1, 100);
			absoluteSizeCheckBox = NewCheckBox("Sentences", true);
			absoluteSizeInput = NewInput(1, 1000000);
			autoKeywordsCheckBox = NewCheckBox("Automatic count", false);
			keywordsNumberInput = NewInput(1, 1000);
			setExpressionsCheckBox = NewCheckBox("Set expressions", false);
			preferVectorCheckBox = NewCheckBox("Prefer vector", true);
			vectorOnlyCheckBox = NewCheckBox("Vector only", true);
			preferOcrCheckBox = NewCheckBox("Prefer OCR", true);
			ocrOnlyCheckBox = NewCheckBox("OCR only", true);
			dosFormattingCheckBox = NewCheckBox("Remove DOS formatting", false);
			unicodeNormalizeCheckBox = NewCheckBox("Unicode normalization", false);
			myKeywordsButton = NewButton("My keywords", Resources.dd_toolbar_icons_my_keywords_32, null);
			myStopWordsButton = NewButton("My stop words", Resources.dd_toolbar_icons_stop_words_32, null);
			profilesGallery = new GalleryContainer();
			profilesGallery.Text = "Profiles";
			profileManagerButton = NewButton("Profile manager", Resources.dd_toolbar_icons_profile_save, profileManagerButton_Click);
			settingsButton = NewButton("Settings", Resources.dd_toolbar_icons_main_settings_32, settingsButton_Click);
			recentFilesMenu = new GalleryContainer();
			recentFilesMenu.Name = "recentFilesMenu";
			recentFilesMenu.Text = "Recent files";
			languageMenu = new GalleryContainer();
			languageMenu.Name = "languageMenu";
			languageMenu.Text = "Language";
			checkUpdatesButton = NewButton("Check for updates", Resources.dd_toolbaricons_refresh_16, checkUpdatesButton_Click);
			helpButton = NewButton("Help", Resources.dd_toolbar_icons_help_16, helpButton_Click);
			aboutButton = NewButton("About", Resources.dd_toolbar_icons_about_16, aboutButton_Click);

			ribbonPanel = new FlowLayoutPanel();
			ribbonPanel.Dock = DockStyle.Top;
			ribbonPanel.AutoSize = true;
			AddBar(addFilesButton, recentFilesMenu, pasteButton, removeButton, new ToolStripSeparator(), sourcesButton, resultButton,
				new ToolStripSeparator(), makeDigestButton);
			AddBar(profilesGallery, profileManagerButton, myKeywordsButton, myStopWordsButton, settingsButton);
			AddBar(digestButton, keywordsButton, entitiesButton, sourceButton, new ToolStripSeparator(),
				digestCheckBox, keywordsCheckBox, entitiesCheckBox, sourceCheckBox);
			AddBar(relativeSizeCheckBox, new ControlContainerItem(relativeSizeInput), absoluteSizeCheckBox, new ControlContainerItem(absoluteSizeInput));
			AddBar(autoKeywordsCheckBox, new ControlContainerItem(keywordsNumberInput), setExpressionsCheckBox);
			AddBar(preferVectorCheckBox, vectorOnlyCheckBox, preferOcrCheckBox, ocrOnlyCheckBox);
			AddBar(dosFormattingCheckBox, unicodeNormalizeCheckBox);
			AddBar(languageMenu, checkUpdatesButton, helpButton, aboutButton);

			titleLabel = new ReflectionLabel();
			titleLabel.Dock = DockStyle.Top;
			titleLabel.Height = 24;
			fileList = new FileListControl();
			fileList.Dock = DockStyle.Left;
			fileList.Width = 260;
			fileList.SourcesEnabledChanged += new SourcesHandler(fileList_SourcesEnabledChanged);
			fileList.FileSelected += new FileListControl.FileSelectEventHandler(fileList_FileSelected);
			fileList.FileShowed += new FileListControl.FileSelectEventHandler(fileList_FileShowed);
			sourceBrowser = new WebbrowserIS();
			sourceBrowser.Dock = DockStyle.Fill;

			digestTreeView = new DigestTreeView();
			resultBrowser = new WebbrowserIS();
			resultBrowser.Dock = DockStyle.Fill;
			resultPanel = new SplitContainer();
			resultPanel.Dock = DockStyle.Fill;
			resultPanel.Width = 740;
			resultPanel.SplitterDistance = 260;
			resultPanel.Panel1.Controls.Add(digestTreeView);
			resultPanel.Panel2.Controls.Add(resultBrowser);

			Controls.Add(sourceBrowser);
			Controls.Add(resultPanel);
			Controls.Add(fileList);
			Controls.Add(titleLabel);
			Controls.Add(ribbonPanel);
			ClientSize = new System.Drawing.Size(1000, 680);
			StartPosition = FormStartPosition.Manual;
			Name = "MainForm";
			Text = "Digest Desktop";
			translationAgent = new TranslationAgent();
			translationAgent.ControlsHolder = this;
		}

		/// <summary>
		/// A null handler leaves the button without a click handler, as for the two word-list
		/// buttons, which are handed to their sync objects instead.
		/// </summary>
		private static ButtonItem NewButton(string text, System.Drawing.Image image, EventHandler click)
		{
			ButtonItem button = new ButtonItem();
			button.Text = text;
			button.Image = image;
			if (click != null)
				button.Click += click;
			return button;
		}

		private static ButtonItem NewToggle(string text, System.Drawing.Image image)
		{
			ButtonItem button = NewButton(text, image, null);
			// AutoCheckOnClick makes each click flip the button's Checked state.
			button.AutoCheckOnClick = true;
			return button;
		}

		private static CheckBoxItem NewCheckBox(string text, bool radio)
		{
			CheckBoxItem checkBox = new CheckBoxItem();
			checkBox.Text = text;
			// Percent and Sentences, and the four conversion choices, use this style.
			if (radio)
				checkBox.CheckBoxStyle = eCheckBoxStyle.RadioButton;
			return checkBox;
		}

		private static IntegerInput NewInput(int minimum, int maximum)
		{
			IntegerInput input = new IntegerInput();
			input.Minimum = minimum;
			input.Maximum = maximum;
			input.Width = 70;
			return input;
		}

		/// <summary>
		/// A group of the ribbon: one bar, so that its radio-style items exclude each other only.
		/// </summary>
		private void AddBar(params ToolStripItem[] items)
		{
			// Left undocked, so the flow panel places the bars one after another.
			RibbonBar bar = new RibbonBar();
			bar.Dock = DockStyle.None;
			bar.Items.AddRange(items);
			ribbonPanel.Controls.Add(bar);
		}

		private void galleryProfilesSync_TemplateChanged(object sender, TemplatesSync.TemplateEventArgs args)
		{
			templatesSync.SetTemplate(args.Name);
		}

		private void templatesSync_TemplateChanged(object sender, TemplatesSync.TemplateEventArgs args)
		{
			galleryProfilesSync.SetActiveProfile(args.Name);
		}

		private void profileManagerButton_Click(object sender, EventArgs e)
		{
			ProfileManagerForm form = new ProfileManagerForm(templatesManager);
			// Update clears every check, so one of the branches below restores it: the dialog's
			// chosen profile is loaded when it asks for a reload, otherwise the current profile is
			// checked again.
			form.ShowDialog(this, GetTextProcessParams(), templatesSync.CurrentProfileTemplate);
			galleryProfilesSync.Update();
			if (form.NeedReloadSettings)
				templatesSync.SetTemplate(form.ActiveProfileName);
			else
				galleryProfilesSync.SetActiveProfile(templatesSync.CurrentProfileTemplate);
		}

		private void addFilesButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = true;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					AddFiles(dialog.FileNames);
			}
		}

		private void pasteButton_Click(object sender, EventArgs e)
		{
			fileList.AddClipboard();
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
			// Button2 makes Cancel the default, so pressing Enter does not clear the list.
			if (MessageBox.Show(this, UserMessages.ClearsAllData, UserMessages.Warning, MessageBoxButtons.OKCancel,
				MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
				fileList.ClearSource();
		}

		private void sourcesButton_Click(object sender, EventArgs e)
		{
			sourcesState.Activate();
		}

		private void resultButton_Click(object sender, EventArgs e)
		{
			processedInfoState.Activate();
		}

		private void recentFileButton_Click(object sender, EventArgs e)
		{
			// The button text is the full path, as UpdateRecentFilesMenu sets it.
			AddFiles(new string[] { (sender as ButtonItem).Text });
		}

		private void remotingServer_GetDataFromClient(object sender, ClentData args)
		{
			// BeginInvoke runs the change on the form's thread and does not block the sender.
			BeginInvoke(new MethodInvoker(delegate { fileList.AddText(args.Text); }));
		}

		private void languageButton_Click(object sender, EventArgs e)
		{
			TranslationManager.CurrentLanguage = (sender as ButtonItem).Text;
		}

		private void checkUpdatesButton_Click(object sender, EventArgs e)
		{
			UpdateReminder.ManualCheckForUpdates();
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			// Help is looked for beside the executable, under the same name with a .chm extension.
			string helpFile = Path.ChangeExtension(Application.ExecutablePath, ".chm");
			if (File.Exists(helpFile))
				Help.ShowHelp(this, helpFile);
			else
				MessageBox.Show(this, UserMessages.HelpFileNotFound, UserMessages.Warning);
		}

		private void aboutButton_Click(object sender, EventArgs e)
		{
			using (AboutForm form = new AboutForm(Assembly.GetExecutingAssembly()))
				form.ShowDialog(this);
		}

		private void settingsButton_Click(object sender, EventArgs e)
		{
			using (TextProccessParamsForm form = new TextProccessParamsForm())
			{
				form.TextProcessParams = GetTextProcessParams();
				form.TCPConnectionSettings = connectionSettings;
				DialogResult result = form.ShowDialog(this);
				// Refresh and rebuild happen whatever the dialog result, since the gallery check
				// must be restored either way.
				templatesManager.Refresh();
				galleryProfilesSync.Update();
				galleryProfilesSync.SetActiveProfile(templatesSync.CurrentProfileTemplate);
				if (result != DialogResult.OK)
					return;
				settingsSyncManager.SetTextSettingsToView(form.TextProcessParams);
				// Saved before SetConnection, so the next start loads the same server.
				form.TCPConnectionSettings.SaveToFile(ClientTCPConnectionSettings.OptionsFilePath);
				SetConnection(form.TCPConnectionSettings);
			}
		}

		private void makeDigestButton_Click(object sender, EventArgs e)
		{
			// Comparing references with the previous result shows whether the dialog produced a
			// new one; an unchanged reference means there is nothing new to show.
			TextProcessingResult lastResult = lanroRaForm.TextProcessingResult;
			lanroRaForm.ShowDialog(this, fileList.Files, GetTextProcessParams());
			TextProcessingResult result = lanroRaForm.TextProcessingResult;
			// The error texts are shown, one per line, only when no document came back and there
			// are errors. Any other new result is shown in the result view, even one with errors.
			if (result != null && result != lastResult && result.Documents.Count == 0 && result.HaveErrors())
				MessageBox.Show(this, string.Join(Environment.NewLine, result.Errors.ConvertAll(m => m.Text).ToArray()),
					UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			else if (result != null && result != lastResult)
			{
				processedInfoState.Activate();
				resultViewer.ShowResult(result);
			}
		}

		private void fileList_SourcesEnabledChanged(object sender, SourceEventArgs args)
		{
			// Make digest is enabled exactly when the list holds at least one file.
			makeDigestButton.Enabled = fileList.Files.Count > 0;
		}

		private void fileList_FileSelected(object sender, FileListControl.FileEventArgs args)
		{
			sourcesState.Activate();
		}

		private void fileList_FileShowed(object sender, FileListControl.FileEventArgs args)
		{
			sourcesState.Activate();
			// File items are loaded from disk by path. Anything else is taken as a clipboard item,
			// and its text is HTML-encoded inside pre so it shows as plain text.
			if (args.File is FileItem)
				sourceBrowser.Navigate((args.File as FileItem).FilePath);
			else
				sourceBrowser.DocumentText = "<html><body><pre>" + HttpUtility.HtmlEncode((args.File as ClipboardItem).Text) + "</pre></body></html>";
		}
	}
}

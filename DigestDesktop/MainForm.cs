using System;
using System.Reflection;
using System.Web;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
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
		private RibbonBar ribbonBar;
		private ButtonItem addFilesButton;
		private ButtonItem pasteButton;
		private ButtonItem removeButton;
		private ButtonItem sourcesButton;
		private ButtonItem resultButton;
		private ButtonItem makeDigestButton;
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

		public MainForm()
		{
			InitializeComponent();

			sourcesState = new SourcesState(sourceBrowser, fileList, titleLabel, "Sources ");
			processedInfoState = new ProcessedInfoState(resultButton, resultPanel, titleLabel, "Digest", "DigestTitle");
			navigationManager.AddItem(sourcesState);
			navigationManager.AddItem(processedInfoState);
			sourcesState.Activate();
			resultViewer = new ResultViewer(digestTreeView, resultBrowser);

			ClientTCPConnectionSettings connection = ClientTCPConnectionSettings.LoadFromFile(
				ClientTCPConnectionSettings.OptionsFilePath, typeof(ClientTCPConnectionSettings)) ?? new ClientTCPConnectionSettings();
			proxyProcessorAsync = new ProxyProcessorAsync();
			proxyProcessorAsync.Transport = new TCPDigestTransport(connection.ServerAddress, connection.PortNumber);
			lanroRaForm = new LanroRaForm(proxyProcessorAsync, Assembly.GetExecutingAssembly());
		}

		/// <summary>
		/// The settings that "make digest" sends.
		/// </summary>
		protected virtual TextProcessParams GetTextProcessParams()
		{
			return new TextProcessParams();
		}

		private void InitializeComponent()
		{
			addFilesButton = NewButton("Add files", Resources.dd_toolbar_icons_open_sources_32, addFilesButton_Click);
			pasteButton = NewButton("Paste", Resources.dd_toolbar_icons_paste_append, pasteButton_Click);
			removeButton = NewButton("Remove sources", Resources.dd_toolbar_icons_source_32, removeButton_Click);
			sourcesButton = NewButton("Sources", Resources.dd_toolbar_icons_file, sourcesButton_Click);
			resultButton = NewButton("Result", Resources.dd_toolbar_icons_open_digest_32, resultButton_Click);
			makeDigestButton = NewButton("Make digest", Resources.dd_toolbar_icons_make_digest, makeDigestButton_Click);
			makeDigestButton.Enabled = false;
			ribbonBar = new RibbonBar();
			ribbonBar.Items.AddRange(new ToolStripItem[] { addFilesButton, pasteButton, removeButton, new ToolStripSeparator(),
				sourcesButton, resultButton, new ToolStripSeparator(), makeDigestButton });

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
			resultPanel.SplitterDistance = 300;
			resultPanel.Panel1.Controls.Add(digestTreeView);
			resultPanel.Panel2.Controls.Add(resultBrowser);

			Controls.Add(sourceBrowser);
			Controls.Add(resultPanel);
			Controls.Add(fileList);
			Controls.Add(titleLabel);
			Controls.Add(ribbonBar);
			ClientSize = new System.Drawing.Size(1000, 680);
			Name = "MainForm";
			Text = "Digest Desktop";
		}

		private static ButtonItem NewButton(string text, System.Drawing.Image image, EventHandler click)
		{
			ButtonItem button = new ButtonItem();
			button.Text = text;
			button.Image = image;
			button.Click += click;
			return button;
		}

		private void addFilesButton_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = true;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					fileList.AddFiles(dialog.FileNames);
			}
		}

		private void pasteButton_Click(object sender, EventArgs e)
		{
			fileList.AddClipboard();
		}

		private void removeButton_Click(object sender, EventArgs e)
		{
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

		private void makeDigestButton_Click(object sender, EventArgs e)
		{
			TextProcessingResult lastResult = lanroRaForm.TextProcessingResult;
			lanroRaForm.ShowDialog(this, fileList.Files, GetTextProcessParams());
			TextProcessingResult result = lanroRaForm.TextProcessingResult;
			if (result != null && result != lastResult)
			{
				processedInfoState.Activate();
				resultViewer.ShowResult(result);
			}
		}

		private void fileList_SourcesEnabledChanged(object sender, SourceEventArgs args)
		{
			makeDigestButton.Enabled = fileList.Files.Count > 0;
		}

		private void fileList_FileSelected(object sender, FileListControl.FileEventArgs args)
		{
			sourcesState.Activate();
		}

		private void fileList_FileShowed(object sender, FileListControl.FileEventArgs args)
		{
			sourcesState.Activate();
			if (args.File is FileItem)
				sourceBrowser.Navigate((args.File as FileItem).FilePath);
			else
				sourceBrowser.DocumentText = "<html><body><pre>" + HttpUtility.HtmlEncode((args.File as ClipboardItem).Text) + "</pre></body></html>";
		}
	}
}

/*
 * Drives the settings dialog, the main window's settings button, the network page's connection
 * test, the settings summary page and profile saving through their real forms. Private handlers
 * are reached by reflection and invoked with a null sender and null arguments.
 * MainWindowTests.CloseWhenShown fills and closes each modal dialog as it opens, so it is set up
 * before the click that shows the dialog. One test talks to a live server from ServerTests, and
 * two tests write files, restoring or deleting them afterwards.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Ralrilor.Digest;
using Ralrilor.Digest.View;
using Xunit;

namespace DigestTests
{
	public class SettingsDialogTests
	{
		/// <summary>
		/// Builds a new settings object on each call, so one copy can be handed to a form while
		/// another serves as the expected value, without the two sharing an instance.
		/// </summary>
		static TextProcessParams DialogSettings()
		{
			TextProcessParams settings = new TextProcessParams();
			settings.Requisitions = Requisitions.Keywords | Requisitions.SourceStructure;
			settings.DigestSize = 7;
			settings.KeywordsNumber = 9;
			settings.DetectSetExpression = true;
			settings.PreprocessDosFormatting = true;
			settings.Ocr = TextProcessParams.OcrConverterSelectionParams.OcrOnly;
			return settings;
		}

		[Fact]
		public void EveryPageOfTheDialogTakesAndGivesItsSettings()
		{
			IOSync.CurrentDataDirectory = IOSync.DesktopDataDirPath;
			using (TextProccessParamsForm form = new TextProccessParamsForm())
			{
				form.TextProcessParams = DialogSettings();
				form.TCPConnectionSettings = new ClientTCPConnectionSettings("localhost", 4321);

				// Comparing the XML forms checks every serialized field in one assertion: what the
				// dialog's pages hold must read back as exactly what was put in.
				Assert.Equal(DialogSettings().ToXmlString(), form.TextProcessParams.ToXmlString());
				Assert.Equal(4321, form.TCPConnectionSettings.PortNumber);
			}
		}

		[Fact]
		public void OkHandsTheDialogsSettingsToTheRibbonAndSavesTheServer()
		{
			// The OK path writes the server settings to this shared options file, so its prior
			// content is kept here and written back in the finally block, or the file is deleted
			// if none existed.
			string saved = File.Exists(ClientTCPConnectionSettings.OptionsFilePath) ? File.ReadAllText(ClientTCPConnectionSettings.OptionsFilePath) : null;
			using (MainWindowTests.Window window = new MainWindowTests.Window())
			{
				try
				{
					MethodInfo click = typeof(MainForm).GetMethod("settingsButton_Click", BindingFlags.NonPublic | BindingFlags.Instance);
					TextProcessParams before = window.Settings;
					// This handler is registered without DialogResult.OK, and the assertion below
					// requires the window's settings to stay as they were, so the values given to
					// this dialog must not reach the window.
					MainWindowTests.CloseWhenShown<TextProccessParamsForm>(form => form.TextProcessParams = DialogSettings());
					click.Invoke(window, new object[] { null, null });
					Assert.Equal(before.ToXmlString(), window.Settings.ToXmlString());

					MainWindowTests.CloseWhenShown<TextProccessParamsForm>(form =>
					{
						form.TextProcessParams = DialogSettings();
						form.TCPConnectionSettings = new ClientTCPConnectionSettings("127.0.0.1", 4321);
					}, DialogResult.OK);
					// After OK, the new values must reach the OCR checkbox on the ribbon, the
					// window's settings, the transport's port and the options file on disk.
					click.Invoke(window, new object[] { null, null });

					Assert.True(window.Item<CheckBoxItem>("ocrOnlyCheckBox").Checked);
					Assert.Equal(9, window.Settings.KeywordsNumber);
					Assert.Equal(4321, ((TCPDigestTransport)window.Item<ProxyProcessorAsync>("proxyProcessorAsync").Transport).PortNumber);
					Assert.Equal(4321, ClientTCPConnectionSettings.LoadFromFile(ClientTCPConnectionSettings.OptionsFilePath, typeof(ClientTCPConnectionSettings)).PortNumber);
				}
				finally
				{
					if (saved != null)
						File.WriteAllText(ClientTCPConnectionSettings.OptionsFilePath, saved);
					else
						File.Delete(ClientTCPConnectionSettings.OptionsFilePath);
				}
			}
		}

		[Fact]
		public void OkWithAChangedPageKeepsMyWords()
		{
			using (MainWindowTests.Window window = new MainWindowTests.Window())
			{
				// The window starts with one extra keyword and one local stop word. Only the
				// formatting checkbox is ticked in the dialog, and after OK both word lists must
				// still hold exactly their one entry.
				TextProcessParams settings = new TextProcessParams();
				settings.AdditionalKeywords.Add(new WeightedWordItem("coral", 1f, new AdvancedCultureInfo("en")));
				settings.LocalStopWords.Add(new WeightedWordItem("paris", 1f, new AdvancedCultureInfo("en")));
				window.Settings = settings;
				MainWindowTests.CloseWhenShown<TextProccessParamsForm>(form =>
					((CheckBox)form.Controls.Find("dosformatingCheckBox", true)[0]).Checked = true, DialogResult.OK);

				typeof(MainForm).GetMethod("settingsButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });

				Assert.True(window.Settings.PreprocessDosFormatting);
				Assert.Equal("coral", Assert.Single(window.Settings.AdditionalKeywords).Word);
				Assert.Equal("paris", Assert.Single(window.Settings.LocalStopWords).Word);
			}
		}

		[Fact]
		public void TestConnectionShowsTheServersVersionAndLanguagesOrTheError()
		{
			// A live server lets the first connection test succeed. The second test runs after
			// server.Stop(), so the same page must then report failure with a red label.
			DigestServer server = ServerTests.StartServer(5, 5);
			NetworkSettings page = new NetworkSettings();
			MethodInfo test = typeof(NetworkSettings).GetMethod("bTestConnection_Click", BindingFlags.NonPublic | BindingFlags.Instance);
			FieldInfo languages = typeof(NetworkSettings).GetField("lbLanguages", BindingFlags.NonPublic | BindingFlags.Instance);
			FieldInfo result = typeof(NetworkSettings).GetField("lConnectionResult", BindingFlags.NonPublic | BindingFlags.Instance);
			try
			{
				page.Settings = new ClientTCPConnectionSettings("127.0.0.1", server.Port);
				test.Invoke(page, new object[] { null, null });
				Assert.Equal(new object[] { "English" }, new System.Collections.ArrayList(((ListBox)languages.GetValue(page)).Items).ToArray());
				Assert.Equal(System.Drawing.Color.Black, ((Label)result.GetValue(page)).ForeColor);
			}
			finally
			{
				server.Stop();
			}

			test.Invoke(page, new object[] { null, null });
			Assert.Equal(System.Drawing.Color.Red, ((Label)result.GetValue(page)).ForeColor);
		}

		[Fact]
		public void TheSettingsPageListsEverySetting()
		{
			// Starts from the fully filled settings of ModelTests and overrides the requisitions,
			// so one section shows as ticked and another as unticked.
			TextProcessParams settings = ModelTests.AllFieldsSet();
			settings.Requisitions = Requisitions.Keywords | Requisitions.Digest;

			string html = DigestSettingsHtmlFormer.FormSettingsAsHtml(settings);

			Assert.Contains("<tr><td>[x]</td><td><b>Digest</b></td></tr>", html);
			Assert.Contains("<tr><td>[ ]</td><td><b>Named entitities</b></td></tr>", html);
			Assert.Contains(": 35</td>", html);
			Assert.Contains(": 12</td>", html);
			Assert.Contains("alpha", html);
			Assert.Contains("beta", html);
			Assert.DoesNotContain("$$", html);
		}

		[Fact]
		public void ASavedProfileHoldsTheSettingsShown()
		{
			// A random folder under the temp path keeps the saved profile apart from any existing
			// templates. The folder is deleted at the end.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			TemplatesManager templates = new TemplatesManager(folder);
			SettingsSyncManager sync = new SettingsSyncManager();
			ConversionControl page = new ConversionControl();
			sync.AddItem(new SettingsControlSync(page));
			sync.SetTextSettingsToView(DialogSettings());
			// The profile control reads the shown settings through the sync manager, which holds
			// the conversion page filled from DialogSettings. FormList runs before saving, and the
			// name dialog is answered with "Wide" and OK.
			UserProfileControl profiles = new UserProfileControl(templates, sync);
			typeof(UserProfileControl).GetMethod("FormList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(profiles, null);
			MainWindowTests.CloseWhenShown<TemplateNameForm>(dialog => dialog.FileName = "Wide", DialogResult.OK);

			typeof(UserProfileControl).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(profiles, new object[] { null, null });

			TextProcessParams wide = templates.LoadTemplate("Wide");
			Assert.Equal(TextProcessParams.OcrConverterSelectionParams.OcrOnly, wide.Ocr);
			Assert.True(wide.PreprocessDosFormatting);
			Directory.Delete(folder, true);
		}
	}
}

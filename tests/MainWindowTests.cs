/*
 * Drives the main window and its dialogs without a user: a subclass reads private fields of
 * MainForm by reflection, and a polling timer answers modal dialogs so the calls that show them
 * can return. The tests check that ribbon items and the settings they give agree, that word lists
 * and profiles round-trip through the view, that the activation event fires after the page is
 * active, that name dialogs are owned and cancellable, and that the words dialog finds a language
 * by its culture.
 */
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using Ralrilor.Digest;
using Xunit;

namespace DigestTests
{
	public class MainWindowTests
	{
		/// <summary>
		/// Exposes MainForm's non-public state to the tests; Item&lt;T&gt; needs the exact field
		/// name, since GetField returns null for an unknown one and the call then throws.
		/// </summary>
		internal class Window : MainForm
		{
			public T Item<T>(string name)
			{
				return (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
			}

			public TextProcessParams Settings
			{
				get { return GetTextProcessParams(); }
				// Writing pushes the settings into the ribbon items through the window's sync
				// manager; reading collects them back from the view.
				set { Item<SettingsSyncManager>("settingsSyncManager").SetTextSettingsToView(value); }
			}
		}

		/// <summary>
		/// Closes the first modal dialog of the given type that opens, after handing it to a check.
		/// </summary>
		internal static void CloseWhenShown<T>(System.Action<T> check) where T : Form
		{
			CloseWhenShown<T>(check, DialogResult.Cancel);
		}

		/// <summary>
		/// Must be called before the call that shows the dialog, since ShowDialog blocks; a Windows
		/// Forms timer ticks through the message loop the modal dialog runs, so every 50 ms it
		/// looks for a visible form of type T, stops itself at the first, hands it to the check,
		/// then sets DialogResult, which ends ShowDialog with that result.
		/// </summary>
		internal static void CloseWhenShown<T>(System.Action<T> check, DialogResult result) where T : Form
		{
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is T && form.Visible)
					{
						timer.Stop();
						check((T)form);
						form.DialogResult = result;
						return;
					}
			};
			timer.Start();
		}

		[Fact]
		public void RibbonItemsGiveTheSettingsThatAreSent()
		{
			using (Window window = new Window())
			{
				// Clearing the keywords check box must also clear the keywords ribbon button,
				// checked below; the size of 3 must come out as a DigestSize of 3.
				window.Item<CheckBoxItem>("keywordsCheckBox").Checked = false;
				window.Item<CheckBoxItem>("absoluteSizeCheckBox").Checked = true;
				window.Item<IntegerInput>("absoluteSizeInput").Value = 3;
				window.Item<CheckBoxItem>("setExpressionsCheckBox").Checked = true;

				TextProcessParams settings = window.Settings;

				Assert.False(window.Item<ButtonItem>("keywordsButton").Checked);
				Assert.Equal(Requisitions.None, settings.Requisitions & Requisitions.Keywords);
				Assert.Equal(3, settings.DigestSize);
				Assert.True(settings.DetectSetExpression);
				// The link runs the other way too: checking the button checks the box and puts
				// Keywords back into the requisitions.
				window.Item<ButtonItem>("keywordsButton").Checked = true;
				Assert.True(window.Item<CheckBoxItem>("keywordsCheckBox").Checked);
				Assert.NotEqual(Requisitions.None, window.Settings.Requisitions & Requisitions.Keywords);
			}
		}

		[Fact]
		public void MyWordsComeBackWordByWordWithoutGrowing()
		{
			using (Window window = new Window())
			{
				TextProcessParams settings = new TextProcessParams();
				settings.AdditionalKeywords.Add(new WeightedWordItem("alpha", 1f, new AdvancedCultureInfo("en")));
				settings.AdditionalKeywords.Add(new WeightedWordItem("gamma", 1f, new AdvancedCultureInfo("en")));
				settings.LocalStopWords.Add(new WeightedWordItem("beta", 1f, new AdvancedCultureInfo("en")));

				window.Settings = settings;
				// Reading the settings and writing them back must leave two keywords and one stop
				// word, in their order, with no duplicated entries.
				window.Settings = window.Settings;
				TextProcessParams read = window.Settings;

				Assert.Equal(new[] { "alpha", "gamma" }, read.AdditionalKeywords.ConvertAll(w => w.Word).ToArray());
				Assert.Equal("beta", Assert.Single(read.LocalStopWords).Word);
			}
		}

		[Fact]
		public void AppliedWordsAreTheSettingsWhenTheChangeIsTold()
		{
			using (Window window = new Window())
			{
				string[] told = null;
				// The handler reads the settings at the moment the change is reported, so it fails
				// if the words are applied only after the event.
				window.Item<SettingsSyncManager>("settingsSyncManager").SettingsChanged +=
					delegate { told = window.Settings.AdditionalKeywords.ConvertAll(w => w.Word).ToArray(); };
				CloseWhenShown<WordsForm>(form =>
				{
					form.Controls.Find("textBoxX1", true)[0].Text = "alpha beta";
					((Button)form.Controls.Find("applyButton", true)[0]).PerformClick();
				});

				// The click shows the words dialog modally; the timer types two words into its
				// text box, presses apply, then closes the dialog with Cancel.
				window.Item<ButtonItem>("myKeywordsButton").PerformClick();

				Assert.Equal(new[] { "alpha", "beta" }, told);
			}
		}

		[Fact]
		public void ProfilesSwitchTheRibbonBetweenSavedAndDefaultValues()
		{
			using (Window window = new Window())
			{
				TemplatesManager templates = window.Item<TemplatesManager>("templatesManager");
				TemplatesSync sync = window.Item<TemplatesSync>("templatesSync");
				TextProcessParams shortProfile = new TextProcessParams();
				shortProfile.DigestSize = 3;
				shortProfile.Requisitions = Requisitions.Digest;
				// Saved into the window's templates manager and removed in finally, so the profile
				// list is left as it was.
				templates.SaveSettingsAsTemplate("Short", shortProfile);
				try
				{
					// The default profile shows default settings with a relative digest size; the
					// saved one shows an absolute size of 3 and no keywords.
					sync.SetTemplate("default");
					Assert.Equal(new TextProcessParams().ToXmlString(), window.Settings.ToXmlString());
					Assert.True(window.Item<CheckBoxItem>("relativeSizeCheckBox").Checked);

					sync.SetTemplate("Short");
					Assert.Equal(shortProfile.ToXmlString(), window.Settings.ToXmlString());
					Assert.Equal(3, window.Item<IntegerInput>("absoluteSizeInput").Value);
					Assert.False(window.Item<ButtonItem>("keywordsButton").Checked);
				}
				finally
				{
					templates.RemoveTemplate("Short");
				}
			}
		}

		[Fact]
		public void TheActivatedPageIsActiveWhenItsEventIsRaised()
		{
			using (Window window = new Window())
			{
				NavigationManager navigation = window.Item<NavigationManager>("navigationManager");
				BaseItemState seen = null;
				navigation.ChildActivated += delegate { seen = navigation.ActiveItem; };

				// The private click handler is called directly with a null sender and null
				// arguments.
				typeof(MainForm).GetMethod("resultButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });

				Assert.Same(window.Item<BaseItemState>("processedInfoState"), seen);
			}
		}

		[Fact]
		public void CancelledProfileNameReloadsNothing()
		{
			IOSync.CurrentDataDirectory = IOSync.DesktopDataDirPath;
			ProfileManagerForm manager = new ProfileManagerForm(new TemplatesManager(IOSync.CurrentDataDirectory));
			// Sets the form's static current template by reflection before the list is built and
			// its first entry selected.
			typeof(ProfileManagerForm).GetField("_currentSettingsTemplate", BindingFlags.NonPublic | BindingFlags.Static)
				.SetValue(null, new TemplatesManager.CurrentSettingsTemplate(new TextProcessParams()));
			typeof(ProfileManagerForm).GetMethod("FormList", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);
			((ListBox)typeof(ProfileManagerForm).GetField("templatesListBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).SelectedIndex = 0;
			// The name dialog opened by save is cancelled, after which the form must not ask for
			// the settings to be reloaded.
			CloseWhenShown<TemplateNameForm>(dialog => { });

			typeof(ProfileManagerForm).GetMethod("saveButton_Click", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(manager, new object[] { null, null });

			Assert.False(manager.NeedReloadSettings);
		}

		[Fact]
		public void TheNameDialogBelongsToItsOwner()
		{
			using (Form owner = new Form())
			{
				owner.Show();
				Form dialogOwner = null;
				// The check records the dialog's owner while it is still open, before Cancel
				// closes it.
				CloseWhenShown<TemplateNameForm>(dialog => dialogOwner = dialog.Owner);

				new TemplateNameForm().ShowDialog(owner, "name");

				Assert.Same(owner, dialogOwner);
			}
		}

		[Fact]
		public void WordsFormFindsALanguageByItsCulture()
		{
			MethodInfo find = typeof(WordsForm).GetMethod("LanguageFind", BindingFlags.NonPublic | BindingFlags.Static);
			// LanguageFind is static but the language list is an instance field, so a new
			// WordsForm supplies it.
			object languages = typeof(WordsForm).GetField("_userLanguages", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new WordsForm());

			Assert.NotNull(find.Invoke(null, new object[] { languages, new CultureInfo("en") }));
		}
	}
}

/*
 * Checks the desktop program's services apart from conversion: reading the command line and
 * filtering by format, text sent over an IPC remoting channel, the recent-files list, saving and
 * restoring window bounds, the update check, erasing old temp files, and translations. Files the
 * tests write go into new random temp folders from TempFolder, and the shipped format list, eraser
 * settings and .lng files are read from the test output folder. TranslationManager's path and
 * language are static, so the translation test restores them in its finally block.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Remoting.Channels;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Evmenex.Controls;
using Microsoft.CSharp;
using Ralrilor.Digest;
using Xunit;

namespace DigestTests
{
	public class DesktopServicesTests
	{
		/// <summary>
		/// The test output folder, which holds the shipped files these tests read.
		/// </summary>
		static readonly string TestDirectory = AppDomain.CurrentDomain.BaseDirectory;

		static string TempFolder()
		{
			// A random name for each call keeps tests from sharing files.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(folder);
			return folder;
		}

		[Fact]
		public void CommandLineGivesTheSupportedFilesAndTheChannel()
		{
			string list = Path.Combine(TempFolder(), "list.txt");
			File.WriteAllLines(list, new[] { "c.htm", "d.doc" });
			FormatSupportChecker checker = new FormatSupportChecker(Path.Combine(TestDirectory, FormatSupportChecker.FileName));
			Func<IEnumerable<string>, string[]> supported = files => files.Where(f => checker.IsSupportedFormat(new[] { f })).ToArray();

			// -files takes every following argument as a file. The checker drops notes.xyz and
			// passes B.PDF, so its extension check ignores case.
			Assert.Equal(new[] { "a.txt", "B.PDF" }, supported(CommandLineFileExtractor.GetFileFromDigestCommandLine(new[] { "-files", "a.txt", "B.PDF", "notes.xyz" })));
			// -list reads the names from the file, and the shipped format list passes .htm but not
			// .doc. The next assertion checks that reading the list deletes the file.
			Assert.Equal(new[] { "c.htm" }, supported(CommandLineFileExtractor.GetFileFromDigestCommandLine(new[] { "-list", list })));
			Assert.False(File.Exists(list));
			Assert.True(CommandLineFileExtractor.IsNetRemoting(new[] { "-remote", "ch1" }));
			Assert.Equal("ch1", CommandLineFileExtractor.GetRemoteChannelName(new[] { "-remote", "ch1" }));
			// A -remote command line names no files, so the file list is null.
			Assert.Null(CommandLineFileExtractor.GetFileFromDigestCommandLine(new[] { "-remote", "ch1" }));
		}

		[Fact]
		public void TextSentThroughTheChannelArrives()
		{
			NetRemotingServer server = new NetRemotingServer("testchannel");
			string received = null;
			// Each text overwrites received, so after two sends it must hold the second one.
			// Asserting right after the calls relies on SendData having run the handler before it
			// returns.
			server.GetDataFromClient += (sender, args) => received = args.Text;
			server.Start();

			ObjectRemoting desktop = (ObjectRemoting)Activator.GetObject(typeof(ObjectRemoting), "ipc://Server/testchannel");
			desktop.SendData("first text");
			desktop.SendData("second text");

			Assert.Equal("second text", received);
		}

		[Fact]
		public void RecentFilesComeBackNewestFirst()
		{
			string path = Path.Combine(TempFolder(), RecentFilesSaver.FileName);
			// A Stack built from an array pushes its items in order, so it enumerates /c.txt,
			// /a.txt, /b.txt, /a.txt. Saving keeps the newest copy of a repeated name, which gives
			// /c.txt, /a.txt, /b.txt, within the limit of 10.
			Stack<string> files = new Stack<string>(new[] { "/a.txt", "/b.txt", "/a.txt", "/c.txt" });

			new RecentFilesSaver().SaveFiles(path, files, 10);

			Assert.Equal(new[] { "/c.txt", "/a.txt", "/b.txt" }, new RecentFilesSaver().LoadListFiles(path).ToArray());
		}

		[Fact]
		public void AWindowComesBackWithItsSizeAndPlace()
		{
			string path = Path.Combine(TempFolder(), SettingsFormManager.DesktopFileName);
			using (Form form = new Form { Name = "MainForm", StartPosition = FormStartPosition.Manual })
			{
				new SettingsFormManager(path).AddForm(form);
				form.Bounds = new Rectangle(40, 50, 640, 480);
				// OnResizeEnd is protected, so it is called through reflection to raise ResizeEnd
				// as the end of a drag would; the test relies on the bounds being saved then.
				typeof(Form).GetMethod("OnResizeEnd", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
			}
			using (Form form = new Form { Name = "MainForm" })
			{
				// A new form with the same Name gets the saved bounds as soon as it is added, so
				// the saved bounds are found by form name.
				new SettingsFormManager(path).AddForm(form);

				Assert.Equal(new Rectangle(40, 50, 640, 480), form.Bounds);
			}
		}

		/// <summary>
		/// The update check compares with the entry assembly's version, so it runs in a domain whose
		/// entry is a small program of version 1.0: 1 = newer version offered, 0 = latest, 2 = error.
		/// </summary>
		static int CheckForUpdates(string url, string folder)
		{
			string exe = Path.Combine(folder, "check.exe");
			// The program references the assembly that holds UpdateReminder, and is written into
			// the same folder that it is given as its data path.
			CompilerParameters options = new CompilerParameters(new[] { typeof(UpdateReminder).Assembly.Location, "System.dll" }, exe);
			options.GenerateExecutable = true;
			new CSharpCodeProvider().CompileAssemblyFromSource(options, "[assembly: System.Reflection.AssemblyVersion(\"1.0\")]" +
				"class Check { static int Main(string[] args) { Ralrilor.Digest.UpdateReminder.UrlToCheck = args[0];" +
				"Ralrilor.Digest.UpdateReminder.PathToDataFile = args[1]; object[] result = new object[2];" +
				"bool newer = (bool)typeof(Ralrilor.Digest.UpdateReminder).GetMethod(\"ManualCheckForUpdates\"," +
				"System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, result);" +
				"return newer ? 1 : result[1] == null ? 0 : 2; } }");
			// ApplicationBase is the test output folder so the new domain can load the program's
			// assemblies.
			AppDomain domain = AppDomain.CreateDomain("check", null, new AppDomainSetup { ApplicationBase = TestDirectory });
			try
			{
				// The two-element array passed to Invoke takes the method's arguments back, and a
				// non-null second element counts as an error.
				return domain.ExecuteAssembly(exe, new[] { url, folder });
			}
			finally
			{
				// Unloading the domain frees the compiled program and its loaded assemblies.
				AppDomain.Unload(domain);
			}
		}

		[Fact]
		public void TheUpdateCheckComparesTheServedVersion()
		{
			string folder = TempFolder(), file = Path.Combine(folder, "version.txt");

			// The served file has a version line and then a link. 9999.0 is newer than 1.0, so the
			// result is 1; 0.1 is older, so it is 0; and a missing file gives 2.
			File.WriteAllText(file, "9999.0\r\nhttp://updates.example/new");
			Assert.Equal(1, CheckForUpdates(new Uri(file).AbsoluteUri, folder));
			File.WriteAllText(file, "0.1\r\nhttp://updates.example/old");
			Assert.Equal(0, CheckForUpdates(new Uri(file).AbsoluteUri, folder));
			File.Delete(file);
			Assert.Equal(2, CheckForUpdates(new Uri(file).AbsoluteUri, folder));

			// A web server's reply in chunks gives no length.
			TcpListener port = new TcpListener(IPAddress.Loopback, 0);
			port.Start();
			// Port 0 lets the system pick a free port; the listener is stopped so HttpListener can
			// take that port.
			string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
			port.Stop();
			using (HttpListener server = new HttpListener())
			{
				server.Prefixes.Add(url);
				server.Start();
				// Serves a single request with SendChunked on, so the reply has no Content-Length.
				server.BeginGetContext(result =>
				{
					HttpListenerResponse response = server.EndGetContext(result).Response;
					response.SendChunked = true;
					byte[] reply = Encoding.UTF8.GetBytes("9999.0\r\nhttp://updates.example/new");
					response.OutputStream.Write(reply, 0, reply.Length);
					response.Close();
				}, null);
				Assert.Equal(1, CheckForUpdates(url, folder));
			}
		}

		[Fact]
		public void OnlyFilesOlderThanTheTimeoutAreErased()
		{
			string folder = TempFolder();
			string settings = Path.Combine(folder, "eraser.xml");
			File.WriteAllText(Path.Combine(folder, "old.tmp"), "");
			// old.tmp is last accessed eight days back and new.tmp now; only old.tmp must be
			// erased.
			File.SetLastAccessTime(Path.Combine(folder, "old.tmp"), DateTime.Now.AddDays(-8));
			File.WriteAllText(Path.Combine(folder, "new.tmp"), "");
			// The shipped eraser settings are used with their folder changed to the temp folder.
			File.WriteAllText(settings, File.ReadAllText(Path.Combine(TestDirectory, "TimeoutFileEraser.xml"))
				.Replace("/usr/share/RalriLor Technologies/Temp", folder));

			TimeoutFileEraser.LoadFromXml(settings).Erase();

			Assert.False(File.Exists(Path.Combine(folder, "old.tmp")));
			Assert.True(File.Exists(Path.Combine(folder, "new.tmp")));
			// Saving and loading again must keep the Timeout of 60.
			new TimeoutFileEraser { Folder = folder, Timeout = 60 }.SaveToXml(settings);
			Assert.Equal(60, TimeoutFileEraser.LoadFromXml(settings).Timeout);
		}

		[Fact]
		public void TheShippedLanguagesTranslateTheWindowAndTheMessages()
		{
			// Looks for .lng files named with the DigestDesktop mask in the test output folder.
			TranslationManager.SetLngPathAndMask(TestDirectory, "DigestDesktop");
			try
			{
				Assert.Contains("RU", TranslationManager.GetLanguages());
				TranslationManager.CurrentLanguage = "RU";
				using (MainForm window = new MainForm())
				{
					// addFilesButton is a private field, so it is read through reflection.
					object button = typeof(MainForm).GetField("addFilesButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
					Assert.Equal("Добавить файлы", ((ButtonItem)button).Text);
					Assert.Equal("Предупреждение", TranslationManager.GetString(UserMessages.Section, "Warning", "Warning"));
					// Changing CurrentLanguage must retranslate a window that is already open,
					// without creating it again.
					TranslationManager.CurrentLanguage = "EN";
					Assert.Equal("Add files", ((ButtonItem)button).Text);
				}
				string folder = TempFolder();
				// The English file is copied with a UTF-8 BOM, and its first lookup must still
				// find the key.
				File.WriteAllText(Path.Combine(folder, "DigestDesktop.en.lng"), File.ReadAllText(Path.Combine(TestDirectory, "DigestDesktop.en.lng")), new UTF8Encoding(true));
				TranslationManager.SetLngPathAndMask(folder, "DigestDesktop");
				Assert.Equal("Add files", TranslationManager.GetString("EN", "Ralrilor.Digest.MainForm", "addFilesButton.Text", ""));
			}
			finally
			{
				// Puts the shipped language path and an empty language back for later tests.
				TranslationManager.SetLngPathAndMask(TestDirectory, "DigestDesktop");
				TranslationManager.CurrentLanguage = "";
			}
		}
	}
}

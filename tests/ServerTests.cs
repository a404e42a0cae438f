/*
 * Runs a digest server on a free loopback port and talks to it through the client proxies,
 * checking global parameters, connection cleanup, TLS on the SSL transport, the query size limit,
 * whole processing results, refusal when busy, cancellation and startup housekeeping; the last two
 * tests call the text engine directly. Private server state is read by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ralrilor.Digest;
using Ralrilor.Digest.Client;
using Xunit;

namespace DigestTests
{
	public class ServerTests
	{
		/// <summary>
		/// A report with CR LF line ends and a blank line, holding a phone number and a link;
		/// Garden below uses LF only and has a recurring name, a place and sentences ending in '!'
		/// and '?'.
		/// </summary>
		private const string Report = "The quarterly report of the digest server team.\r\n" +
			"The server team tested the digest server on Monday. Call John Smith at +1 555 123 4567 for details.\r\n\r\n" +
			"The server builds a digest of each report. See https://example.com/digest for the report archive.";
		private const string Garden = "Mary Jones wrote to us about the garden.\n" +
			"The garden has roses. Roses need water! Does the garden need more roses?\nMary Jones lives in Paris.";

		/// <summary>
		/// Port 0 lets the system pick a free port, which the clients read back from server.Port.
		/// </summary>
		internal static DigestServer StartServer(int maxActiveTaskCount, int maxAnticipantTaskCount)
		{
			ServerSettings settings = new ServerSettings();
			settings.Port = 0;
			settings.MaxActiveTaskCount = maxActiveTaskCount;
			settings.MaxAnticipantTaskCount = maxAnticipantTaskCount;
			DigestServer server = new DigestServer(settings);
			server.Start();
			return server;
		}

		private static ProxyProcessorAsync AsyncClient(DigestServer server)
		{
			ProxyProcessorAsync proxy = new ProxyProcessorAsync();
			proxy.Transport = new TCPDigestTransport(IPAddress.Loopback.ToString(), server.Port);
			return proxy;
		}

		private static ActiveProxyProcessor Client(DigestServer server)
		{
			return new ActiveProxyProcessor(new TCPDigestTransport(IPAddress.Loopback.ToString(), server.Port), TimeSpan.FromMilliseconds(50), null);
		}

		private static TextProcessParams Params(int digestSize)
		{
			TextProcessParams queryParams = new TextProcessParams();
			queryParams.DigestSize = digestSize;
			return queryParams;
		}

		private static List<string> Texts(Document document, EntityType type)
		{
			return document.GetEntities(type).Select(e => e.Text).ToList();
		}

		/// <summary>
		/// Every digest sentence, paragraph and entity entry must be found in the document text at
		/// its Start, so offsets count into Text.
		/// </summary>
		private static void AssertFragmentsStandInText(Document document)
		{
			foreach (Fragment fragment in document.Digest.Sentences.Concat(document.Paragraphs).Concat(document.Entities.Values.SelectMany(e => e.Entries)))
				Assert.Equal(fragment.Text, document.Text.Substring(fragment.Start, fragment.Text.Length));
		}

		[Fact]
		public void ClientGetsVersionLanguagesAndMaxQuerySize()
		{
			DigestServer server = StartServer(5, 5);
			ProxyProcessorAsync proxy = AsyncClient(server);

			// Flags combine, so one request returns the version and the languages.
			GlobalParam version = proxy.GetGlobalParam(GlobalParam.Params.Version | GlobalParam.Params.SupportedLanguages);
			GlobalParam size = proxy.GetGlobalParam(GlobalParam.Params.MaxQuerySize);
			server.Stop();
			DigestServer otherServer = StartServer(5, 5);
			// Changing Transport points the same proxy at a second server.
			proxy.Transport = new TCPDigestTransport(IPAddress.Loopback.ToString(), otherServer.Port);
			GlobalParam fromOtherServer = proxy.GetGlobalParam(GlobalParam.Params.Version);
			otherServer.Stop();

			Assert.Equal(DigestServer.Name, version.Version.Name);
			Assert.Equal(DigestServer.ProtocolVersion, version.Version.MaxVersion);
			Assert.Contains(version.Languages, language => language.Name == "en");
			// A request only for MaxQuerySize leaves the version null.
			Assert.Null(size.Version);
			Assert.Equal(new ServerSettings().MaxQuerySize, size.MaxQuerySize);
			Assert.Equal(DigestServer.Name, fromOtherServer.Version.Name);
		}

		[Fact]
		public void RequestsCloseTheirConnections()
		{
			DigestServer server = StartServer(5, 5);
			ProxyProcessorAsync proxy = AsyncClient(server);
			proxy.GetGlobalParam(GlobalParam.Params.Version);
			// Collecting garbage and running finalizers first keeps handles left from earlier out
			// of the baseline.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			// On Linux /proc/self/fd lists the process's open descriptors, so the count covers
			// open sockets and files.
			int handles = Directory.GetFileSystemEntries("/proc/self/fd").Length;

			for (int i = 0; i < 3; i++)
				proxy.GetGlobalParam(GlobalParam.Params.Version);
			// Three more requests must bring the count back to the baseline within two seconds.
			bool closed = SpinWait.SpinUntil(() => Directory.GetFileSystemEntries("/proc/self/fd").Length <= handles, 2000);
			server.Stop();

			Assert.True(closed, "The client's sockets stay open.");
		}

		[Fact]
		public void TheSslTransportSendsEachRequestOverTls()
		{
			// A plain TCP listener receives the raw first bytes the transport sends.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			SSLDigestTransport transport = new SSLDigestTransport();
			transport.ServerAddress = IPAddress.Loopback.ToString();
			transport.PortNumber = ((IPEndPoint)listener.LocalEndpoint).Port;
			ProxyProcessorAsync proxy = new ProxyProcessorAsync();
			proxy.Transport = transport;
			// The request runs on its own thread, since it blocks waiting for an answer; its
			// failure once the listener closes is ignored.
			Thread thread = new Thread(() => { try { proxy.GetGlobalParam(GlobalParam.Params.Version); } catch (Exception) { } });
			thread.IsBackground = true;
			thread.Start();

			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				// A TLS record starts with content type 0x16 for a handshake and major version 3.
				Assert.Equal(new int[] { 0x16, 3 }, new int[] { stream.ReadByte(), stream.ReadByte() });
			}
			listener.Stop();
			Assert.True(thread.Join(10000));
		}

		[Fact]
		public void AQueryOverTheServersSizeLimitIsNotProcessed()
		{
			ServerSettings settings = new ServerSettings();
			settings.Port = 0;
			// A 100-byte limit is below the size of a query carrying Report.
			settings.MaxQuerySize = 100;
			DigestServer server = new DigestServer(settings);
			server.Start();
			ProxyProcessorAsync proxy = AsyncClient(server);
			// Any visible form is closed with Cancel, so a message shown during processing does
			// not block the test.
			MainWindowTests.CloseWhenShown<Form>(message => { });

			DialogResult result = new LanroRaForm(proxy, typeof(LanroRaForm).Assembly)
				.ShowDialog(null, new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard", Report) }, Params(3));
			server.Stop();

			Assert.Equal(DialogResult.Cancel, result);
		}

		[Fact]
		public void EachSourceGivesADocumentWithDigestKeywordsAndEntities()
		{
			DigestServer server = StartServer(5, 5);
			string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".txt");
			File.WriteAllText(file, Report);
			List<TextSegment> sources = new List<TextSegment>();
			sources.Add(TextSegment.CreateBinaryTextSegment(file));
			sources.Add(TextSegment.CreatePlainTextSegment("Clipboard 1", Garden));
			sources.Add(TextSegment.CreatePlainTextSegment("Clipboard 2", "Thanks for the roses \U0001F339. The garden is lovely."));

			// Params(2) asks for two digest sentences per document; results come back in source
			// order, the file named without its folder.
			TextProcessingResult result = Client(server).ProcessText("", sources, Params(2));
			server.Stop();
			File.Delete(file);

			Assert.Empty(result.Errors);
			Assert.Equal(new string[] { Path.GetFileName(file), "Clipboard 1", "Clipboard 2" }, result.Files);
			Assert.Equal(Params(2).ToXmlString(), result.QueryParams.ToXmlString());
			Assert.Equal(result.Files, result.Documents.Select(d => d.Name));
			foreach (Document document in result.Documents)
			{
				Assert.Equal(2, document.Digest.Sentences.Count);
				AssertFragmentsStandInText(document);
			}
			Document report = result.Documents[0];
			Assert.Equal(new string[] { "server", "report", "digest", "team" }, Texts(report, EntityType.Keyword));
			Assert.Equal(new string[] { "+1 555 123 4567" }, Texts(report, EntityType.PhoneNumber));
			Assert.Equal(new string[] { "https://example.com/digest" }, Texts(report, EntityType.Link));
			Assert.Equal(new string[] { "Mary Jones" }, Texts(result.Documents[1], EntityType.Person));
			Assert.Equal(new string[] { "Paris" }, Texts(result.Documents[1], EntityType.GeoPlace));
			Assert.Equal(2, result.Documents[1].GetEntities(EntityType.Person)[0].Entries.Count);
			// The rose emoji is a surrogate pair and must stay whole at the end of the first
			// sentence.
			Assert.Equal("Thanks for the roses \U0001F339.", result.Documents[2].Digest.Sentences[0].Text);
		}

		[Fact]
		public void SecondRequestIsRefusedWhileTheOnlyTaskRuns()
		{
			// One active task and no waiting slots, so a second request while the first runs has
			// nowhere to go.
			DigestServer server = StartServer(1, 0);
			ActiveProxyProcessor first = Client(server);
			ManualResetEvent started = new ManualResetEvent(false);
			first.ProcessingProgress += (sender, args) => { if (args.Stage.Contains("was sent")) started.Set(); };
			// The report repeated 1000 times keeps the first task running long enough for the
			// second request.
			string longText = String.Concat(Enumerable.Repeat(Report + "\r\n", 1000));
			TextProcessingResult firstResult = null;
			Thread thread = new Thread(() => firstResult = first.ProcessText("", new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard 1", longText) }, Params(3)));
			thread.Start();

			// Waiting for the stage saying the query was sent, then for one active task, makes the
			// second request arrive while the first task runs.
			Assert.True(started.WaitOne(10000));
			TaskDispatcher dispatcher = (TaskDispatcher)typeof(DigestServer).GetField("_dispatcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
			Assert.True(SpinWait.SpinUntil(() => dispatcher.CountActiveTasks == 1, 10000));
			List<TaskProcessor> running = dispatcher.ActiveTask;
			TextProcessingResult second = Client(server).ProcessText("", new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard 2", Garden) }, Params(3));
			thread.Join();
			Assert.True(SpinWait.SpinUntil(() => dispatcher.CountActiveTasks == 0, 10000));
			server.Stop();

			// The list taken while the task ran stays as it was when the dispatcher removes the finished task.
			Assert.Single(running);

			Assert.Equal(DigestServer.BusyMessage, Assert.Single(second.Errors).Text);
			Assert.Empty(second.Documents);
			Assert.Empty(firstResult.Errors);
			Assert.Equal(3, Assert.Single(firstResult.Documents).Digest.Sentences.Count);
		}

		[Fact]
		public void TheServerStartsWhileItsConverterSettingsAreOpenForReading()
		{
			StartServer(5, 5).Stop();
			using (new FileStream(TextConverterSettings.OptionsFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
				StartServer(5, 5).Stop();
		}

		[Fact]
		public void OldWorkFilesLeaveThePdfHotFolder()
		{
			// The work file carries the DSS_TMP_ prefix and is dated a day back.
			string old = Path.Combine(XPDFConverter.DefaultInputPath, "DSS_TMP_" + Path.GetRandomFileName());
			Directory.CreateDirectory(XPDFConverter.DefaultInputPath);
			File.WriteAllText(old, "");
			File.SetLastWriteTime(old, DateTime.Now.AddDays(-1));

			DigestServer server = StartServer(5, 5);
			// The server gets up to five seconds, polled every 100 ms, to remove it.
			for (int i = 0; i < 50 && File.Exists(old); i++)
				Thread.Sleep(100);
			server.Stop();

			Assert.False(File.Exists(old));
		}

		[Fact]
		public void CancelAfterTheFirstProgressEndsTheSessionAndTheClient()
		{
			DigestServer server = StartServer(5, 5);
			Dictionary<string, DigestSession> sessions = (Dictionary<string, DigestSession>)typeof(DigestServer).GetField("_sessions", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(server);
			DigestSession session = null;
			ActiveProxyProcessor client = Client(server);
			// The first stage not starting with 'The source' records the only session and aborts.
			client.ProcessingProgress += (sender, args) =>
			{
				if (session == null && !args.Stage.StartsWith("The source"))
				{
					session = sessions.Values.Single();
					client.AbortCurrentProcessing();
				}
			};
			// 500 sources keep the request busy well past the abort.
			List<TextSegment> sources = Enumerable.Range(1, 500).Select(i => TextSegment.CreatePlainTextSegment("Clipboard " + i, Report)).ToList();
			TextProcessingResult result = null;
			Thread thread = new Thread(() => result = client.ProcessText("", sources, Params(3)));
			thread.IsBackground = true;
			thread.Start();

			Assert.True(thread.Join(10000), "The client goes on sending TerminateQuery.");
			Assert.True(SpinWait.SpinUntil(session.IsFinished, 10000));
			// The same client must still process a new request after the cancelled one.
			TextProcessingResult next = client.ProcessText("", new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard 1", Garden) }, Params(3));
			server.Stop();

			Assert.Equal(ProcessorState.Terminated, session.State);
			Assert.Empty(sessions);
			Assert.Equal("Session is canceled by user.", Assert.Single(result.Errors).Text);
			Assert.Empty(next.Errors);
			Assert.Equal(3, Assert.Single(next.Documents).Digest.Sentences.Count);
		}

		[Fact]
		public void CancelFromTheWindowDoesNotWaitForTheWorker()
		{
			DigestServer server = StartServer(5, 5);
			ProxyProcessorAsync proxy = AsyncClient(server);
			System.Diagnostics.Stopwatch cancel = null;
			// The abort is timed from inside the progress handler; it must return within five
			// seconds rather than wait for the worker.
			proxy.ProcessingProgressAsync += (sender, args) =>
			{
				if (cancel == null && !args.Stage.StartsWith("The source"))
				{
					cancel = System.Diagnostics.Stopwatch.StartNew();
					proxy.AbortCurrentProcessing();
					cancel.Stop();
				}
			};
			// A shown window and the DoEvents loop pump messages so the async proxy's events are
			// delivered while it is busy.
			using (System.Windows.Forms.Form window = new System.Windows.Forms.Form())
			{
				window.Show();
				proxy.BeginProcessText("", Enumerable.Range(1, 500).Select(i => TextSegment.CreatePlainTextSegment("Clipboard " + i, Report)).ToList(), Params(3));
				while (proxy.Busy())
					System.Windows.Forms.Application.DoEvents();
			}
			server.Stop();

			Assert.InRange(cancel.ElapsedMilliseconds, 0, 5000);
			Assert.Equal("Session is canceled by user.", Assert.Single(proxy.LastProcessingResult.Errors).Text);
		}

		private static Document Process(string text, TextProcessParams queryParams)
		{
			Document document = new Document("text");
			// Runs the text engine on the calling thread with no server or transport.
			new PlainEngine(text, queryParams).Fill(document);
			return document;
		}

		[Fact]
		public void DigestSizeIsSentencesOrPercentAndOnlyWhatIsAsked()
		{
			string text = String.Concat(Enumerable.Range(1, 10).Select(i => "Sentence number " + i + " of the digest. "));

			// With ten sentences: 3 gives three; -5000 is 50 percent, five; -100 is 1 percent, a
			// tenth of a sentence, which still gives one; 100 is more than there are and gives all
			// ten.
			Assert.Equal(3, Process(text, Params(3)).Digest.Sentences.Count);
			Assert.Equal(5, Process(text, Params(-5000)).Digest.Sentences.Count);
			Assert.Single(Process(text, Params(-100)).Digest.Sentences);
			Assert.Equal(10, Process(text, Params(100)).Digest.Sentences.Count);
			TextProcessParams digestOnly = Params(4);
			digestOnly.Requisitions = Requisitions.Digest;
			Document document = Process(text, digestOnly);
			// Asking only for the digest leaves out the text and the entities, and digest
			// sentences stay in text order.
			Assert.Null(document.Text);
			Assert.Empty(document.Entities);
			Assert.Equal(document.Digest.Sentences.OrderBy(s => s.Start), document.Digest.Sentences);
		}

		[Fact]
		public void KeywordsLeaveOutStopWordsAndFragmentsPointAtTheirText()
		{
			TextProcessParams queryParams = Params(2);
			// 'team' as a stop word must not appear in any keyword; set expressions let 'digest
			// server' be one keyword; the added 'builds' comes back as 'build'.
			queryParams.LocalStopWords.Add(new WeightedWordItem("team", 1, new AdvancedCultureInfo("en")));
			queryParams.DetectSetExpression = true;
			queryParams.AdditionalKeywords.Add(new WeightedWordItem("builds", 1, new AdvancedCultureInfo("en")));

			Document document = Process(Report, queryParams);

			List<string> keywords = Texts(document, EntityType.Keyword);
			Assert.Contains("digest server", keywords);
			Assert.Contains("server", keywords);
			Assert.DoesNotContain("the", keywords.Select(k => k.ToLowerInvariant()));
			Assert.DoesNotContain(keywords, k => k.Contains("team"));
			Assert.Equal(new string[] { "build" }, Texts(document, EntityType.AdditionalKeyword));
			AssertFragmentsStandInText(document);
		}
	}
}

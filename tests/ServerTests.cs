using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using Ralrilor.Digest;
using Ralrilor.Digest.Client;
using Xunit;

namespace DigestTests
{
	public class ServerTests
	{
		private const string Report = "The quarterly report of the digest server team.\r\n" +
			"The server team tested the digest server on Monday. Call John Smith at +1 555 123 4567 for details.\r\n\r\n" +
			"The server builds a digest of each report. See https://example.com/digest for the report archive.";
		private const string Garden = "Mary Jones wrote to us about the garden.\n" +
			"The garden has roses. Roses need water! Does the garden need more roses?\nMary Jones lives in Paris.";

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

		private static void AssertFragmentsStandInText(Document document)
		{
			foreach (Fragment fragment in document.Digest.Sentences.Concat(document.Paragraphs).Concat(document.Entities.Values.SelectMany(e => e.Entries)))
				Assert.Equal(fragment.Text, document.Text.Substring(fragment.Start, fragment.Text.Length));
		}

		[Fact]
		public void ClientGetsVersionLanguagesAndMaxQuerySize()
		{
			DigestServer server = StartServer(5, 5);
			ProxyProcessorAsync proxy = new ProxyProcessorAsync();
			proxy.Transport = new TCPDigestTransport(IPAddress.Loopback.ToString(), server.Port);

			GlobalParam version = proxy.GetGlobalParam(GlobalParam.Params.Version | GlobalParam.Params.SupportedLanguages);
			GlobalParam size = proxy.GetGlobalParam(GlobalParam.Params.MaxQuerySize);
			server.Stop();

			Assert.Equal(DigestServer.Name, version.Version.Name);
			Assert.Equal(DigestServer.ProtocolVersion, version.Version.MaxVersion);
			Assert.Contains(version.Languages, language => language.Name == "en");
			Assert.Null(size.Version);
			Assert.Equal(new ServerSettings().MaxQuerySize, size.MaxQuerySize);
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
			Assert.Equal("Thanks for the roses \U0001F339.", result.Documents[2].Digest.Sentences[0].Text);
		}

		[Fact]
		public void SecondRequestIsRefusedWhileTheOnlyTaskRuns()
		{
			DigestServer server = StartServer(1, 0);
			ActiveProxyProcessor first = Client(server);
			ManualResetEvent started = new ManualResetEvent(false);
			first.ProcessingProgress += (sender, args) => { if (args.Stage.Contains("was sent")) started.Set(); };
			string longText = String.Concat(Enumerable.Repeat(Report + "\r\n", 1000));
			TextProcessingResult firstResult = null;
			Thread thread = new Thread(() => firstResult = first.ProcessText("", new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard 1", longText) }, Params(3)));
			thread.Start();

			Assert.True(started.WaitOne(10000));
			TextProcessingResult second = Client(server).ProcessText("", new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard 2", Garden) }, Params(3));
			thread.Join();
			server.Stop();

			Assert.Equal(DigestServer.BusyMessage, Assert.Single(second.Errors).Text);
			Assert.Empty(second.Documents);
			Assert.Empty(firstResult.Errors);
			Assert.Equal(3, Assert.Single(firstResult.Documents).Digest.Sentences.Count);
		}

		[Fact]
		public void OldWorkFilesLeaveThePdfHotFolder()
		{
			string old = Path.Combine(XPDFConverter.DefaultInputPath, "DSS_TMP_" + Path.GetRandomFileName());
			Directory.CreateDirectory(XPDFConverter.DefaultInputPath);
			File.WriteAllText(old, "");
			File.SetLastWriteTime(old, DateTime.Now.AddDays(-1));

			DigestServer server = StartServer(5, 5);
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
			client.ProcessingProgress += (sender, args) =>
			{
				if (!args.Stage.StartsWith("The source"))
				{
					session = sessions.Values.Single();
					client.AbortCurrentProcessing();
				}
			};
			List<TextSegment> sources = Enumerable.Range(1, 500).Select(i => TextSegment.CreatePlainTextSegment("Clipboard " + i, Report)).ToList();
			TextProcessingResult result = null;
			Thread thread = new Thread(() => result = client.ProcessText("", sources, Params(3)));
			thread.IsBackground = true;
			thread.Start();

			Assert.True(thread.Join(10000), "The client goes on sending TerminateQuery.");
			Assert.True(SpinWait.SpinUntil(session.IsFinished, 10000));
			server.Stop();

			Assert.Equal(ProcessorState.Terminated, session.State);
			Assert.Empty(sessions);
			Assert.Equal("Session is canceled by user.", Assert.Single(result.Errors).Text);
		}

		private static Document Process(string text, TextProcessParams queryParams)
		{
			Document document = new Document("text");
			new PlainEngine(text, queryParams).Fill(document);
			return document;
		}

		[Fact]
		public void DigestSizeIsSentencesOrPercentAndOnlyWhatIsAsked()
		{
			string text = String.Concat(Enumerable.Range(1, 10).Select(i => "Sentence number " + i + " of the digest. "));

			Assert.Equal(3, Process(text, Params(3)).Digest.Sentences.Count);
			Assert.Equal(5, Process(text, Params(-5000)).Digest.Sentences.Count);
			Assert.Single(Process(text, Params(-100)).Digest.Sentences);
			Assert.Equal(10, Process(text, Params(100)).Digest.Sentences.Count);
			TextProcessParams digestOnly = Params(4);
			digestOnly.Requisitions = Requisitions.Digest;
			Document document = Process(text, digestOnly);
			Assert.Null(document.Text);
			Assert.Empty(document.Entities);
			Assert.Equal(document.Digest.Sentences.OrderBy(s => s.Start), document.Digest.Sentences);
		}

		[Fact]
		public void KeywordsLeaveOutStopWordsAndFragmentsPointAtTheirText()
		{
			TextProcessParams queryParams = Params(2);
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

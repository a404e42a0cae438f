/*
 * Builds a processing result and checks how the viewer turns it into a tree of nodes and HTML
 * pages. In one case the result is sent through the server's XML answer and parsed back first.
 * Each tree node's tag is an escaped address that ResultViewer.CreateView resolves to a view, and
 * DigestUriFormer produces such addresses directly. Other tests render the sources list page from
 * hand-built results and from a live server run that includes a damaged file.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Iveonik.Controls;
using Ralrilor.Digest;
using Ralrilor.Digest.View;
using Xunit;

namespace DigestTests
{
	public class ViewerTests
	{
		/// <summary>
		/// A result as the client reads it back from the XML of the server's answer.
		/// </summary>
		static TextProcessingResult ResultFromServerXml()
		{
			Document document = new Document("notes & <draft>.txt");
			document.Text = "Alpha beta. Call 555-1234 now.\r\nSee http://example.org please.";
			// The paragraph offsets follow the text: the first paragraph is 30 characters long and
			// the CRLF adds 2, so the second paragraph starts at 32.
			document.Paragraphs = new List<Paragraph> { new Paragraph(0, "Alpha beta. Call 555-1234 now."), new Paragraph(32, "See http://example.org please.") };
			document.Digest.Sentences.Add(new Fragment(0, "Alpha beta."));
			EntityType[] types = { EntityType.Keyword, EntityType.Number, EntityType.PhoneNumber, EntityType.Link, EntityType.Person,
				EntityType.GeoPlace, EntityType.Address, EntityType.Common, EntityType.AdditionalKeyword };
			foreach (EntityType type in types)
			{
				// Each of the nine types gets its own key from its numeric value, so no key
				// repeats. Every entity points at "beta" at offset 6, just after "Alpha ".
				Entity entity = new Entity(type, document, "e" + (int)type, "beta");
				entity.Entries.Add(new Fragment(6, "beta"));
				document.Entities.Add(entity.Key, entity);
			}
			TextProcessParams settings = new TextProcessParams();
			DigestResponse response = new DigestResponse(DigestResponseType.ProcessingFinished);
			// There are two file names but only one document: "empty.bin" has no document, and the
			// sources page reports it as a file without text data.
			new ProcessingFinishedResponse(new List<string> { "notes & <draft>.txt", "empty.bin" }, settings, new List<Document> { document })
				.FillXmlElement(response.ResponseParams);
			// Serializing to an XML string and parsing a new response from it means the tests see
			// only what survives that round trip.
			ProcessingFinishedResponse finished = new ProcessingFinishedResponse(new DigestResponse(response.ToXMLString()).ResponseParams);
			TextProcessingResult result = new TextProcessingResult();
			result.Files = finished.Files;
			result.QueryParams = finished.QueryParams;
			result.Documents.AddRange(finished.Documents);
			return result;
		}

		/// <summary>
		/// Collects tags depth first, each parent before its children, and unescapes each one with
		/// Uri.UnescapeDataString.
		/// </summary>
		static List<string> Tags(TreeNodeCollection nodes)
		{
			List<string> tags = new List<string>();
			foreach (TreeNode node in nodes)
			{
				tags.Add(System.Uri.UnescapeDataString(node.Tag.ToString()));
				tags.AddRange(Tags(node.Nodes));
			}
			return tags;
		}

		[Fact]
		public void EveryNodeOfTheTreeShowsAFilledPage()
		{
			DigestTreeView tree = new DigestTreeView();
			ResultViewer viewer = new ResultViewer(tree, new WebbrowserIS());

			viewer.ShowResult(ResultFromServerXml());

			Assert.Equal(2, tree.Nodes.Count);
			TreeNode document = tree.Nodes[1];
			Assert.Equal("notes & <draft>.txt", document.Text);
			Assert.Equal(11, document.Nodes.Count);
			Assert.Contains("<h2>Digest</h2>", viewer.Html);
			List<string> tags = Tags(tree.Nodes);
			Assert.Equal(18, tags.Count);
			foreach (string tag in tags)
			{
				IView view = viewer.CreateView(tag);
				Assert.NotNull(view);
				string html = view.ContentAsHtmlString;
				Assert.DoesNotContain("$$", html);
				Assert.DoesNotContain("##", html);
				Assert.DoesNotContain("<draft>", html);
			}
		}

		[Fact]
		public void AddressesNameTheirViews()
		{
			DigestTreeView tree = new DigestTreeView();
			ResultViewer viewer = new ResultViewer(tree, new WebbrowserIS());
			viewer.ShowResult(ResultFromServerXml());

			Assert.IsType<SourceListView>(viewer.CreateView(DigestUriFormer.FormRootView()));
			Assert.IsType<DocumentView>(viewer.CreateView(DigestUriFormer.FormDocumentView("1")));
			Assert.IsType<SourceView>(viewer.CreateView(DigestUriFormer.FormSource("1")));
			Assert.IsType<DigestView>(viewer.CreateView(DigestUriFormer.FormDigest("1")));
			Assert.Contains("<b style=\"background:yellow\">Alpha beta.</b>",
				viewer.CreateView(DigestUriFormer.FormDigestSentence("1", "0", false)).ContentAsHtmlString);
			Assert.IsType<LinksView>(viewer.CreateView(DigestUriFormer.FormEntities("1", EntityType.Links)));
			Assert.IsType<AdditionalKeywordsView>(viewer.CreateView(DigestUriFormer.FormEntities("1", EntityType.AdditionalKeyword)));
			Assert.IsType<GeoPlacesView>(viewer.CreateView(DigestUriFormer.FormEntities("1", EntityType.GeoPlace)));
			// EntityType.Unknown is expected to map to the commons view, and the keyword entity's
			// title is its word in capitals.
			Assert.IsType<CommonsView>(viewer.CreateView(DigestUriFormer.FormEntities("1", EntityType.Unknown)));
			Assert.Contains("Alpha <b style=\"background:yellow\">beta</b>.",
				viewer.CreateView(DigestUriFormer.FormEntity("1", EntityType.Number, "0", false)).ContentAsHtmlString);
			Assert.Equal("BETA", viewer.CreateView(DigestUriFormer.FormEntity("1", EntityType.Keyword, "0", false)).Title);
			// The result holds only one document, so the address "2" must yield null instead of a
			// view.
			Assert.Null(viewer.CreateView(DigestUriFormer.FormDocumentView("2")));
		}

		[Fact]
		public void TheSourcesTreeIsBalancedAndNamesAreEncoded()
		{
			string html = new SourceListView(ResultFromServerXml()).ContentAsHtmlString;

			// Regex matching is case-sensitive, so this compares the count of lowercase opening
			// tags with the count of uppercase closing tags.
			Assert.Equal(System.Text.RegularExpressions.Regex.Matches(html, "<ul>").Count,
				System.Text.RegularExpressions.Regex.Matches(html, "</UL>").Count);
			Assert.Contains("notes &amp; &lt;draft&gt;.txt", html);
			Assert.Contains("empty.bin (file does not contain text data)", html);
		}

		[Fact]
		public void EachArchiveOfTheSourcesTreeHoldsItsOwnFiles()
		{
			TextProcessingResult result = new TextProcessingResult();
			result.QueryParams = new TextProcessParams();
			// The two archive names share a prefix, and the page must still list both notes.zipx
			// and its b.txt as links.
			result.Files.AddRange(new[] { "notes.zip", "notes.zipx" });
			result.Documents.Add(new Document("notes.zip\\a.txt"));
			result.Documents.Add(new Document("notes.zipx\\b.txt"));

			string html = new SourceListView(result).ContentAsHtmlString;

			Assert.Contains(">notes.zipx</a>", html);
			Assert.Contains(">b.txt</a>", html);
		}

		[Fact]
		public void TheRootPageWarnsOfADocumentThatFailed()
		{
			DigestServer server = ServerTests.StartServer(5, 5);
			ProxyProcessorAsync client = new ProxyProcessorAsync();
			client.Transport = new TCPDigestTransport(IPAddress.Loopback.ToString(), server.Port);
			// Sends one plain text segment and one binary segment made of a PDF header followed by
			// junk. The client is polled every 100 ms until it is no longer busy, and the server
			// is stopped before the result is read.
			client.BeginProcessText("", new List<TextSegment> { TextSegment.CreatePlainTextSegment("Clipboard 1", "A good text."),
				new TextSegment(SegmentType.BinaryTextSegment, "damaged.pdf", Encoding.ASCII.GetBytes("%PDF-1.4\ngarbage")) }, new TextProcessParams());
			while (client.Busy())
				Thread.Sleep(100);
			server.Stop();

			Assert.Contains("<p>Some documents have errors.</p>", new SourceListView(client.LastProcessingResult).ContentAsHtmlString);
		}
	}
}

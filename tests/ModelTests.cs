/*
 * Round-trips the data model through its serialized forms: settings through XML, profiles between
 * the two profile stores sharing a folder, a plain serializer file into the working folder, a
 * query frame through the transport protocol, and a finished-processing response with a document
 * through its XML. It also pins enum spellings that share one value. AllFieldsSet builds settings
 * with non-default values and AssertSameSettings compares them, so each round trip is checked the
 * same way.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Ralrilor.Digest;
using Xunit;

namespace DigestTests
{
	public class ModelTests
	{
		/// <summary>
		/// Every field gets a value other than its default so a field dropped on the way shows up;
		/// the keyword holds '&amp;', '&lt;' and '&gt;', which XML must escape and restore.
		/// </summary>
		internal static TextProcessParams AllFieldsSet()
		{
			TextProcessParams settings = new TextProcessParams();
			settings.Requisitions = Requisitions.Digest | Requisitions.Entities | Requisitions.Source;
			// A negative digest size is read as a share of the text: -3500 divided by -100 gives
			// 35, which the XML test checks.
			settings.DigestSize = -3500;
			settings.KeywordsNumber = 12;
			settings.DetectSetExpression = true;
			settings.PreprocessDosFormatting = true;
			settings.PreprocessUnicodeNormalize = true;
			settings.Ocr = TextProcessParams.OcrConverterSelectionParams.OcrOnly;
			settings.AdditionalKeywords.Add(new WeightedWordItem("alpha & <omega>", 1f, new AdvancedCultureInfo("en")));
			settings.LocalStopWords.Add(new WeightedWordItem("beta", 0.5f, new AdvancedCultureInfo("de")));
			return settings;
		}

		/// <summary>
		/// Indexes the first keyword and the first stop word, so both lists must hold at least one
		/// entry.
		/// </summary>
		internal static void AssertSameSettings(TextProcessParams expected, TextProcessParams actual)
		{
			Assert.Equal(expected.ToXmlString(), actual.ToXmlString());
			Assert.Equal(expected.Requisitions, actual.Requisitions);
			Assert.Equal(expected.DigestSize, actual.DigestSize);
			Assert.Equal(expected.Ocr, actual.Ocr);
			Assert.Equal(expected.AdditionalKeywords[0].Word, actual.AdditionalKeywords[0].Word);
			Assert.Equal(expected.LocalStopWords[0].Language, actual.LocalStopWords[0].Language);
		}

		[Fact]
		public void SettingsSurviveTheirXml()
		{
			TextProcessParams settings = AllFieldsSet();

			TextProcessParams loaded = new TextProcessParams(settings.ToXmlString());

			AssertSameSettings(settings, loaded);
			Assert.Equal(12, loaded.KeywordsNumber);
			Assert.True(loaded.DetectSetExpression && loaded.PreprocessDosFormatting && loaded.PreprocessUnicodeNormalize);
			Assert.Equal(0.5f, loaded.LocalStopWords[0].Weight);
			// -(-3500) / 100 is 35 in integer division.
			Assert.Equal(35, -loaded.DigestSize / 100);
		}

		[Fact]
		public void ProfilesOfBothProfileStoresAreOneFormat()
		{
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			TextProcessParams settings = AllFieldsSet();

			// A profile saved by TemplatesManager as 'Short' is loaded by ProfileManager as
			// 'short', so both read one file format and the name lookup here ignores case.
			new TemplatesManager(folder).SaveSettingsAsTemplate("Short", settings);
			AssertSameSettings(settings, new ProfileManager(folder).LoadProfile("short"));

			settings.KeywordsNumber = 3;
			ProfileManager profiles = new ProfileManager(folder);
			// The reverse direction, then a rename that keeps the stored settings.
			profiles.SaveSettingsAsProfile("Other", settings);
			Assert.Equal(3, new TemplatesManager(folder).LoadTemplate("Other").KeywordsNumber);
			Assert.Equal(3, profiles.LoadProfile("Other").KeywordsNumber);
			Assert.True(profiles.RenameProfile("Other", "Renamed"));
			Assert.Equal(3, profiles.LoadProfile("Renamed").KeywordsNumber);
			Directory.Delete(folder, true);
		}

		[Fact]
		public void SettingsSavedUnderAPlainFileNameLandInTheWorkingFolder()
		{
			string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			string working = Directory.GetCurrentDirectory();
			// The current directory is process-wide, so it is restored in finally along with
			// deleting the folder.
			Directory.SetCurrentDirectory(folder);
			try
			{
				// A bare file name is resolved against the current directory, where the load below
				// looks for it by full path.
				new Ralrilor.BaseSerializator().SaveToFile("plain.settings");

				Assert.IsType<Ralrilor.BaseSerializator>(Ralrilor.BaseSerializator.LoadFromFile(Path.Combine(folder, "plain.settings"), typeof(Ralrilor.BaseSerializator)));
			}
			finally
			{
				Directory.SetCurrentDirectory(working);
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SpellingsOfOneValueAreEqual()
		{
			Assert.Equal(Requisitions.Keywords, Requisitions.KeyWords);
			Assert.Equal(Requisitions.Entities, Requisitions.NamedEntities);
			Assert.Equal(Requisitions.Digest, Requisitions.Summarization);
			// SourceStructure is the two flags combined, not a bit of its own.
			Assert.Equal(Requisitions.Source | Requisitions.Structure, Requisitions.SourceStructure);
			Assert.Equal(Requisitions.Title, Requisitions.Format);
			Assert.Equal(EntityType.Common, EntityType.Unknown);
			Assert.Equal(EntityType.Address, EntityType.Addresses);
			Assert.Equal(TextProcessParams.OcrConverterSelectionParams.ocr_forced, TextProcessParams.OcrConverterSelectionParams.ExtractTextOnly);
			Assert.Equal(TextProcessParams.OcrConverterSelectionParams.PreferOpticConverter, TextProcessParams.OcrConverterSelectionParams.VectorOrOcr);
			Assert.Equal(TextProcessParams.OcrConverterSelectionParams.self, TextProcessParams.OcrConverterSelectionParams.PreferFileConverter);
			// Only this pair is checked to differ; the others are spellings of one value.
			Assert.NotEqual(TextProcessParams.OcrConverterSelectionParams.VectorOnly, TextProcessParams.OcrConverterSelectionParams.OcrOnly);
		}

		[Fact]
		public void AFrameComesBackWithItsQueryAndSegments()
		{
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, new byte[] { 0, 1, 2, 255 });
			DigestQuery query = new DigestQuery(DigestQueryType.AnnotateStartQuery);
			// The settings travel inside the query's parameter XML element.
			AllFieldsSet().FillXmlElement(query.QueryParams);
			List<TextSegment> segments = new List<TextSegment>();
			segments.Add(TextSegment.CreateBinaryTextSegment(file));
			segments.Add(TextSegment.CreatePlainTextSegment("Clipboard 1", "Text\r\nwith lines"));

			// The frame holds an authentication segment, the XML query segment and the text
			// segments in order.
			byte[] frame = new DigestTransportProtocol(QuerySegment.CreateAutentificationSegment(null),
				new QuerySegment(SegmentType.XmlSegment, query.ToArray()), segments).AsByteArray();
			// Only the first CountBytesToDetectSize bytes are copied, to show the full frame
			// length can be learned from its head alone.
			byte[] head = new byte[DigestTransportProtocol.CountBytesToDetectSize];
			System.Array.Copy(frame, head, head.Length);
			DigestTransportProtocol read = new DigestTransportProtocol(frame);

			Assert.Equal((ulong)frame.Length, DigestTransportProtocol.GetStreamSize(head));
			DigestQuery readQuery = new DigestQuery(read.GetQuerySegment().QueryAsBinary);
			Assert.Equal(DigestQueryType.AnnotateStartQuery, readQuery.QueryType);
			AssertSameSettings(AllFieldsSet(), new TextProcessParams(readQuery.QueryParams));
			// A binary segment takes the file's name without its folder, and its bytes, including
			// 0 and 255, come back unchanged.
			Assert.Equal(Path.GetFileName(file), read.TextSegments[0].Name);
			Assert.Equal(new byte[] { 0, 1, 2, 255 }, read.TextSegments[0].Data);
			Assert.True(read.TextSegments[1].IsPlainText);
			Assert.Equal("Text\r\nwith lines", read.TextSegments[1].Text);
			File.Delete(file);
		}

		[Fact]
		public void AResultComesBackFromTheServersXml()
		{
			Document document = new Document("a.txt");
			document.Text = "First line.\r\nSecond  line.";
			// Start offsets count into Text: 'First line.' is 11 characters plus CR LF, so the
			// second paragraph begins at 13.
			document.Paragraphs = new List<Paragraph> { new Paragraph(0, "First line."), new Paragraph(13, "Second  line.") };
			document.Digest.Sentences.Add(new Fragment(13, "Second  line."));
			Entity entity = new Entity(EntityType.Keyword, document, "kw_0", "line");
			// 'line' starts at index 6 of 'First line.', after 'First' and a space.
			entity.Entries.Add(new Fragment(6, "line"));
			document.Entities.Add(entity.Key, entity);
			document.Warnings.Add(new LogMessage(LogMessage.MessageType.Warning, "short"));
			DigestResponse response = new DigestResponse(DigestResponseType.ProcessingFinished);
			new ProcessingFinishedResponse(new List<string> { "a.txt" }, AllFieldsSet(), new List<Document> { document })
				.FillXmlElement(response.ResponseParams);
			response.Errors.Add(new LogMessage(7, "an error"));

			DigestResponse read = new DigestResponse(response.ToArray());
			ProcessingFinishedResponse finished = new ProcessingFinishedResponse(read.ResponseParams);

			Assert.Equal(DigestResponseType.ProcessingFinished, read.ResponseType);
			Assert.Equal(7, read.Errors[0].Code);
			Document readDocument = finished.Documents[0];
			Assert.Equal(document.Text, readDocument.Text);
			Assert.Equal("Second  line.", readDocument.Paragraphs[1].Text);
			Assert.Equal(13, readDocument.Digest.Sentences[0].Start);
			Entity readEntity = readDocument.GetEntities(EntityType.Keyword)[0];
			// The entry's Start must still point at its own text in the read document.
			Assert.Equal("line", readDocument.Text.Substring(readEntity.Entries[0].Start, readEntity.Entries[0].Text.Length));
			Assert.True(readDocument.HaveWarnings());
			Assert.Equal("a.txt", finished.Files[0]);
		}
	}
}

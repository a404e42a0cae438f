/*
 * Runs the converter end to end on inputs built in memory and checks the names, text, source info
 * and errors of the text entities it returns. The inputs are text in three encodings, HTML, a zip,
 * a PDF, Outlook messages, docx, odt, RTF, xls, a TIFF read by an OCR server script, and bytes of
 * no known format. Convert makes a new RecursiveConverter for each call, so no test sees another
 * test's entities. The PDF and OCR settings are set through the static Converters.InitPDFSettings,
 * so tests that need the shipped settings load them first, and the OCR test puts them back in its
 * finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml.Packaging;
using Evmenex.ASCnvLib.ASCnvLibDll;
using NPOI.HSSF.UserModel;
using OpenMcdf;
using Ralrilor.Digest;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Ocr = Ralrilor.Digest.TextProcessParams.OcrConverterSelectionParams;

namespace DigestTests
{
	public class ConverterTests
	{
		/// <summary>
		/// The static constructor runs before the first test of the class, so every conversion that
		/// reaches XPDF finds the executable in the test output folder.
		/// </summary>
		static ConverterTests()
		{
			// The test host has no entry assembly to find XPDF/pdftotext.exe beside; it is beside the tests.
			XPDFConverter.SetExeDir(AppDomain.CurrentDomain.BaseDirectory);
		}

		/// <summary>
		/// ocr defaults to PreferVector and dosFormatting to false, so line breaks are kept unless
		/// a test asks for them to be removed, as DosFormattingIsRemovedWhenAsked does.
		/// </summary>
		private static List<TextEntity> Convert(string name, byte[] data, Ocr ocr = Ocr.PreferVector, bool dosFormatting = false)
		{
			return new RecursiveConverter(ocr, dosFormatting).GetTextEntities(name, data);
		}

		private static TextEntity ConvertOne(string name, byte[] data, Ocr ocr = Ocr.PreferVector)
		{
			// Assert.Single fails the test unless exactly one entity came back, and returns that
			// entity.
			return Assert.Single(Convert(name, data, ocr));
		}

		private static void UseShippedSettings()
		{
			// Reads Converters.settings from the test output folder and installs it, replacing any
			// settings an earlier test installed.
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Converters.settings");
			Converters.InitPDFSettings((TextConverterSettings)BaseSerializator.LoadFromFile(file, typeof(TextConverterSettings)));
		}

		[Fact]
		public void TextFilesAndHtmlComeBackAsTheirWords()
		{
			// The doctype, head and style must leave no text; the h1 and the p each become one
			// line, the b tag is dropped inline and &amp; becomes &.
			string html = "<!DOCTYPE html><html><head><style>p {}</style></head><body><h1>Title</h1><p>Some <b>bold</b> words &amp; more.</p></body></html>";

			// Every result ends in CRLF, even when the input has no line break. The first input is
			// UTF-8 without a BOM, the second UTF-16 with its preamble, and the third code page
			// 1252 bytes for ü and ß.
			Assert.Equal("Grüße aus UTF-8.\r\n", ConvertOne("utf8.txt", Encoding.UTF8.GetBytes("Grüße aus UTF-8.")).Text);
			Assert.Equal("Grüße aus UTF-16.\r\n", ConvertOne("utf16.txt", Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes("Grüße aus UTF-16.")).ToArray()).Text);
			Assert.Equal("Grüße, ANSI.\r\n", ConvertOne("ansi.txt", Encoding.GetEncoding(1252).GetBytes("Grüße, ANSI.")).Text);
			Assert.Equal("Title\r\nSome bold words & more.\r\n", ConvertOne("page.html", Encoding.UTF8.GetBytes(html)).Text);
		}

		[Fact]
		public void ZipMembersComeBackNamedWithABackslash()
		{
			MemoryStream zip = new MemoryStream();
			// The archive is disposed before ToArray so its central directory is written.
			// MemoryStream.ToArray still works after the archive has closed the stream.
			using (ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create))
			{
				foreach (string name in new[] { "a.txt", "b.txt" })
				{
					using (StreamWriter writer = new StreamWriter(archive.CreateEntry(name).Open()))
						writer.Write("Text of " + name);
				}
			}

			List<TextEntity> entities = Convert("archive.zip", zip.ToArray());

			// Each member is named as the archive name, a backslash and the entry name, in the
			// order the entries were added.
			Assert.Equal(new[] { "archive.zip\\a.txt", "archive.zip\\b.txt" }, entities.Select(e => e.Name));
			Assert.Equal("Text of b.txt\r\n", entities[1].Text);
		}

		[Fact]
		public void PdfTextLayerComesBackAndADamagedPdfAnError()
		{
			UseShippedSettings();
			// The PDF has one 400 by 100 page that draws a string in Helvetica. It has no
			// cross-reference table, and the test still expects the text to come back.
			string pdf = "%PDF-1.4\n1 0 obj<</Type/Catalog/Pages 2 0 R>>endobj\n2 0 obj<</Type/Pages/Kids[3 0 R]/Count 1>>endobj\n"
				+ "3 0 obj<</Type/Page/Parent 2 0 R/MediaBox[0 0 400 100]/Contents 4 0 R/Resources<</Font<</F1 5 0 R>>>>>>endobj\n"
				+ "4 0 obj<</Length 50>>stream\nBT /F1 18 Tf 10 50 Td (Words of the PDF layer) Tj ET\nendstream endobj\n"
				+ "5 0 obj<</Type/Font/Subtype/Type1/BaseFont/Helvetica>>endobj\ntrailer<</Root 1 0 R>>\n%%EOF\n";

			TextEntity text = ConvertOne("layer.pdf", Encoding.ASCII.GetBytes(pdf));
			TextEntity damaged = ConvertOne("damaged.pdf", Encoding.ASCII.GetBytes("%PDF-1.4\ngarbage"));

			// StartsWith leaves room for whatever pdftotext writes after the page text.
			Assert.StartsWith("Words of the PDF layer\r\n", text.Text);
			Assert.Equal("XPDF Converter", text.SourceInfo.Converter);
			Assert.False(text.HaveErrors());
			// A damaged PDF still gives one entity, and that entity carries the error text rather
			// than the call throwing.
			Assert.Contains("Error opening a PDF file", damaged.Errors[0].Text);
		}

		private static void AddStream(OpenMcdf.Storage storage, string name, byte[] data)
		{
			// The stream is disposed as soon as it is written; the data goes to the compound file
			// when the root is disposed.
			using (CfbStream stream = storage.CreateStream(name))
				stream.Write(data, 0, data.Length);
		}

		/// <summary>
		/// Builds an Outlook-style .msg compound file. Going by their contents, its streams are the
		/// message class, a plain body, an optional RTF body and one attachment storage holding its
		/// data and file name. Passing null leaves out the RTF stream, so the plain body is used.
		/// </summary>
		private static byte[] Msg(byte[] compressedRtf)
		{
			MemoryStream file = new MemoryStream();
			// The root is disposed before ToArray so all its entries are written; LeaveOpen keeps
			// the MemoryStream usable after that.
			using (RootStorage msg = RootStorage.Create(file, OpenMcdf.Version.V3, StorageModeFlags.LeaveOpen))
			{
				AddStream(msg, "__substg1.0_001A001E", Encoding.ASCII.GetBytes("IPM.Note"));
				AddStream(msg, "__substg1.0_1000001E", Encoding.ASCII.GetBytes("Plain body of the message."));
				if (compressedRtf != null)
					AddStream(msg, "__substg1.0_10090102", compressedRtf);
				OpenMcdf.Storage attachment = msg.CreateStorage("__attach_version1.0_#00000000");
				AddStream(attachment, "__substg1.0_37010102", Encoding.UTF8.GetBytes("Words of the attachment."));
				AddStream(attachment, "__substg1.0_3707001E", Encoding.ASCII.GetBytes("note.txt"));
			}
			return file.ToArray();
		}

		[Fact]
		public void PlainTextMessageComesBackAsItsBodyAndAttachment()
		{
			List<TextEntity> entities = Convert("mail.msg", Msg(null));

			// The body entity is named after the message with :BODY: after the backslash, and the
			// attachment is named by its file name; the body comes first.
			Assert.Equal(new[] { "mail.msg\\:BODY:", "mail.msg\\note.txt" }, entities.Select(e => e.Name));
			Assert.Equal("Plain body of the message.\r\n", entities[0].Text);
			Assert.Equal("Words of the attachment.\r\n", entities[1].Text);
		}

		[Fact]
		public void RtfBodyWithoutAnsiCodePageComesBackCompressedOrStored()
		{
			// The RTF wraps HTML in htmltag groups and has \ansi but no \ansicpg word; the text
			// between the tags must come back as the body.
			byte[] rtf = Encoding.ASCII.GetBytes("{\\rtf1\\ansi\\fromhtml1 {\\*\\htmltag64 <html><body>}Body from RTF{\\*\\htmltag72 </body></html>}}");
			// LZFu with literals only: a flag byte of 0 before each run of eight bytes, after a 16-byte header.
			List<byte> lzfu = new List<byte>(new byte[16]);
			// Using only literals makes the output independent of LZFu's starting dictionary. Each
			// run of up to eight bytes gets a zero flag byte before it, so the first eight bytes
			// become nine and the last run may be shorter.
			for (int i = 0; i < rtf.Length; i += 8)
				lzfu.AddRange(new byte[] { 0 }.Concat(rtf.Skip(i).Take(8)));
			byte[] compressed = lzfu.ToArray();
			// Only the size of the uncompressed RTF is written, at offset 4; the compressed size,
			// the type and the CRC stay zero, and the test expects this to be read as compressed
			// data.
			BitConverter.GetBytes(rtf.Length).CopyTo(compressed, 4);
			// Type "MELA": the RTF follows the header as it is.
			byte[] stored = new byte[16].Concat(rtf).ToArray();
			BitConverter.GetBytes(rtf.Length).CopyTo(stored, 4);
			// The type field at offset 8 holds MELA, so the body is read as stored rather than
			// decompressed.
			Encoding.ASCII.GetBytes("MELA").CopyTo(stored, 8);

			Assert.Equal("Body from RTF\r\n", Convert("mail.msg", Msg(compressed))[0].Text);
			Assert.Equal("Body from RTF\r\n", Convert("mail.msg", Msg(stored))[0].Text);
		}

		[Fact]
		public void OfficePackagesComeBackUnderTheirFileNames()
		{
			MemoryStream docx = new MemoryStream();
			// Disposing the package writes the document into the stream before ToArray is called.
			using (WordprocessingDocument package = WordprocessingDocument.Create(docx, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
				package.AddMainDocumentPart().Document = new W.Document(new W.Body(new W.Paragraph(new W.Run(new W.Text("Words of the document.")))));
			MemoryStream odt = new MemoryStream();
			// The odt holds only mimetype and content.xml. The h element and the p element each
			// become one line, and the span's text joins its paragraph without a break.
			using (ZipArchive archive = new ZipArchive(odt, ZipArchiveMode.Create))
			{
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("mimetype").Open()))
					writer.Write("application/vnd.oasis.opendocument.text");
				using (StreamWriter writer = new StreamWriter(archive.CreateEntry("content.xml").Open()))
					writer.Write("<office:document-content xmlns:office='urn:oasis:names:tc:opendocument:xmlns:office:1.0' xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0'>"
						+ "<office:body><office:text><text:h>Title</text:h><text:p>Words of <text:span>the text</text:span>.</text:p></office:text></office:body></office:document-content>");
			}

			TextEntity word = ConvertOne("report.docx", docx.ToArray());
			TextEntity open = ConvertOne("report.odt", odt.ToArray());

			Assert.Equal(new[] { "report.docx", "Words of the document.\r\n" }, new[] { word.Name, word.Text });
			Assert.Equal(new[] { "report.odt", "Title\r\nWords of the text.\r\n" }, new[] { open.Name, open.Text });
		}

		[Fact]
		public void RtfComesBackAsItsWords()
		{
			// The font table leaves no text, and \b and \b0 only switch bold. Of the two spaces
			// after \b0, the first ends the control word and the second is text. \'f6 is a byte in
			// the ANSI code page and must come back as ö, and \par starts a new line.
			byte[] rtf = Encoding.ASCII.GetBytes("{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\\f0 Some \\b bold\\b0  w\\'f6rds\\par Second line}");

			Assert.Equal("Some bold wörds\r\nSecond line\r\n", ConvertOne("note.rtf", rtf).Text);
		}

		[Fact]
		public void ExcelWorkbookComesBackAsItsCells()
		{
			HSSFWorkbook workbook = new HSSFWorkbook();
			NPOI.SS.UserModel.IRow row = workbook.CreateSheet("Sheet").CreateRow(0);
			row.CreateCell(0).SetCellValue("Cell text");
			row.CreateCell(1).SetCellValue(2.5);
			MemoryStream xls = new MemoryStream();
			workbook.Write(xls);

			// The sheet name comes first as its own line, then each row's cells joined by a tab;
			// the number 2.5 is written as 2.5.
			Assert.Equal("Sheet\r\nCell text\t2.5\r\n", ConvertOne("table.xls", xls.ToArray()).Text);
		}

		[Fact]
		public void TiffComesBackThroughOcrWhenOcrOnlyIsChosenAndASilentServerGivesAnError()
		{
			// All three folders sit under a new random temp folder, and the finally block deletes
			// it.
			string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			string[] folders = { Path.Combine(folder, "Input"), Path.Combine(folder, "Output"), Path.Combine(folder, "Error") };
			// The script is four folder levels above the test output folder, under
			// stubs/OcrServer.
			string script = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/OcrServer/ocr-server.sh"));
			// The converter writes into the input folder at once; the server script makes it only when it has started.
			Array.ForEach(folders, f => Directory.CreateDirectory(f));
			// The script gets the input, output and error folders as its arguments, in that order.
			Process server = Process.Start(new ProcessStartInfo(script, string.Join(" ", folders)) { UseShellExecute = false });
			MemoryStream tiff = new MemoryStream();
			// A white 1400 by 200 bitmap with 60-point black text, saved as TIFF, gives the OCR
			// server something it can read.
			using (Bitmap bitmap = new Bitmap(1400, 200))
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				graphics.DrawString("Printed words here", new Font(FontFamily.GenericSansSerif, 60), Brushes.Black, 20, 40);
				bitmap.Save(tiff, ImageFormat.Tiff);
			}
			try
			{
				// OCR is turned on with the three folders, and the wait for the server to start is
				// raised to 60.
				Converters.InitPDFSettings(new TextConverterSettings(true, folders[0], folders[1], folders[2]) { WaitingForStartTime = 60 });
				TextEntity text = ConvertOne("scan.tif", tiff.ToArray(), Ocr.OcrOnly);

				Assert.False(text.HaveErrors());
				Assert.Contains("Printed words here", text.Text);
				// SourceInfo must mark the text as OCR output from one page.
				Assert.True(text.SourceInfo.OCR);
				Assert.Equal(1, text.SourceInfo.Pages);

				// A server that takes the input and then answers nothing: the conversion ends after AutoDeletingTime.
				string silent = Path.Combine(folder, "Silent");
				Directory.CreateDirectory(silent);
				// Silent is only an input folder that no server watches. AutoDeletingTime is cut
				// to 2 so the conversion gives up quickly.
				Converters.InitPDFSettings(new TextConverterSettings(true, silent, folders[1], folders[2]) { AutoDeletingTime = 2 });
				// The conversion runs on another task so this thread can act as the silent server.
				Task<TextEntity> conversion = Task.Run(() => ConvertOne("scan.tif", tiff.ToArray(), Ocr.OcrOnly));
				// Polls every 50 ms until the converter has written its input file or the
				// conversion has already ended.
				while (!conversion.IsCompleted && Directory.GetFiles(silent).Length == 0)
					Thread.Sleep(50);
				// Deleting the input files makes them look taken by a server that never writes a
				// result.
				Array.ForEach(Directory.GetFiles(silent), File.Delete);

				// The conversion must end within 30 seconds, with empty text and the overload
				// error.
				Assert.True(conversion.Wait(30000));
				Assert.Equal("", conversion.Result.Text);
				Assert.Contains("External converter does not work or overloaded.", conversion.Result.Errors[0].Text);
			}
			finally
			{
				// Puts back the shipped settings so later tests do not use this test's folders,
				// then stops the server script and removes the temp folders.
				UseShippedSettings();
				server.Kill();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ErrorEntitiesCarryTheirFormatAndConverter()
		{
			UseShippedSettings();

			TextEntity noOcr = ConvertOne("scan.pdf", Encoding.ASCII.GetBytes("%PDF-1.4"), Ocr.OcrOnly);
			// These bytes match no supported format, so the entity's TypeID must be UNKNOWN and
			// FormatConverter must be named as its converter.
			TextEntity unknown = ConvertOne("program.bin", new byte[] { 0x7F, 0x45, 0x4C, 0x46, 2, 1, 1, 0, 0, 0, 0, 0 });

			// With the shipped settings, a PDF with OcrOnly gives error code 6, TypeID PDF and
			// empty text.
			Assert.Equal(6, noOcr.Errors[0].Code);
			Assert.Equal("PDF", noOcr.SourceInfo.TypeID);
			Assert.Equal("", noOcr.Text);
			Assert.Equal("UNKNOWN", unknown.SourceInfo.TypeID);
			Assert.Equal(FormatConverter.ConverterName, unknown.SourceInfo.Converter);
			Assert.True(unknown.HaveErrors());
		}

		[Fact]
		public void ConverterCallbacksTakeAMissingSourceInfo()
		{
			FormatConverter converter = new FormatConverter(false);
			// The returned list is the converter's own list, so the two callbacks below add
			// entities to it and it ends up with three.
			List<TextEntity> entities = converter.GetTextEntities("a.txt", Encoding.UTF8.GetBytes("Text."));
			Evmenex.ASCnvLib.Converter.ErrorInfo error = new Evmenex.ASCnvLib.Converter.ErrorInfo(2, "Damaged.");
			string outFileName = "";

			// The source info and data are passed as null, and the callback must still add an
			// entity named b.bin.
			converter.OnExtracted("b.bin", new ItemInfo(1), DataKinds.DATA_UNKNOWN, null, null, error, ref outFileName, null);
			converter.OnConverted("c.bin", new ItemInfo(1), null, null, error, null);

			Assert.Equal(new[] { "a.txt", "b.bin", "c.bin" }, entities.Select(e => e.Name));
			Assert.Equal("Damaged.", entities[2].Errors[0].Text);
		}

		[Fact]
		public void DosFormattingIsRemovedWhenAsked()
		{
			byte[] text = Encoding.UTF8.GetBytes("A sentence broken\r\nover two lines, and a hyphen-\r\nated word.");

			// With dosFormatting, a line break inside a sentence becomes a space, and a hyphen at
			// the end of a line is joined to the next word with no space.
			Assert.Equal("A sentence broken over two lines, and a hyphenated word.\r\n", Assert.Single(Convert("a.txt", text, Ocr.PreferVector, true)).Text);
			// Without dosFormatting the same text keeps its line breaks.
			Assert.Contains("broken\r\nover", ConvertOne("a.txt", text).Text);
		}
	}
}

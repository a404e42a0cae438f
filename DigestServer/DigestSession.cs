using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using Ralrilor.Converters;
using Torvovio.Text;

namespace Ralrilor.Digest
{
	/// <summary>
	/// One AnnotateStart request: its sources become documents on a thread of their own, one after another.
	/// </summary>
	public class DigestSession : TaskProcessor
	{
		public readonly string ID = Guid.NewGuid().ToString("N");
		public readonly List<LogMessage> Errors = new List<LogMessage>();
		public volatile string Stage = "Waiting for the server";
		public double Done;
		public ProcessingFinishedResponse Result;
		private readonly TextProcessParams _params;
		private readonly List<TextSegment> _sources;
		private RecursiveConverter _converter;

		public DigestSession(TextProcessParams queryParams, List<TextSegment> sources)
		{
			_params = queryParams;
			_sources = sources;
		}

		public override void Start()
		{
			base.Start();
			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Start();
		}

		/// <summary>
		/// Also stops the conversion that runs for the session.
		/// </summary>
		public override void Stop()
		{
			base.Stop();
			if (_converter != null)
				_converter.Stop();
		}

		private void Run()
		{
			List<string> files = new List<string>();
			List<Document> documents = new List<Document>();
			try
			{
				foreach (TextSegment source in _sources)
					files.Add(source.Name);
				for (int i = 0; i < _sources.Count && !IsTerminationRequired(); i++)
				{
					Done = (double)i / _sources.Count;
					Stage = "Processing " + _sources[i].Name;
					documents.AddRange(ReadSource(_sources[i], _params));
				}
			}
			catch (Exception e)
			{
				LogStream.AddString(MessageCategory.Exception, e.ToString());
				Errors.Add(new LogMessage(LogMessage.MessageType.Fatal, e.Message));
			}
			Result = new ProcessingFinishedResponse(files, _params, documents);
			SuccessfulFinished();
			TerminatedFinished();
		}

		/// <summary>
		/// The documents of one source: a plain text as it is, a file through the converters
		/// (one document per text they give, e.g. each member of a container).
		/// </summary>
		public List<Document> ReadSource(TextSegment source, TextProcessParams queryParams)
		{
			List<Document> documents = new List<Document>();
			if (source.IsPlainText)
			{
				// Files get their wrapped lines joined by the converters, which are told PreprocessDosFormatting.
				string text = queryParams.PreprocessDosFormatting ? StringsGlue.RemoveNewLines(source.Text) : source.Text;
				documents.Add(MakeDocument(source.Name, text, queryParams));
				return documents;
			}
			_converter = new RecursiveConverter(queryParams.Ocr, queryParams.PreprocessDosFormatting);
			foreach (TextEntity entity in _converter.GetTextEntities(source.Name, source.Data))
			{
				Document document = MakeDocument(entity.Name, entity.Text, queryParams);
				document.Errors.AddRange(entity.Errors);
				document.Warnings.AddRange(entity.Warnings);
				documents.Add(document);
			}
			return documents;
		}

		private static Document MakeDocument(string name, string text, TextProcessParams queryParams)
		{
			Document document = new Document(name);
			if (String.IsNullOrEmpty(text))
				return document;
			if (queryParams.PreprocessUnicodeNormalize)
				text = text.Normalize(NormalizationForm.FormKC);
			new PlainEngine(TextUtilites.ReplaceXML10InvalidChars(text, ' '), queryParams).Fill(document);
			return document;
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Ralrilor.Digest
{
	public enum DigestResponseType
	{
		GlobalParamInfo,
		ProcessingStarted,
		ProgressInfo,
		ProcessingFinished,
		Terminated,
		Error
	}

	/// <summary>
	/// An answer of the server: its type, its errors and warnings, and the XML of its parameters.
	/// </summary>
	public class DigestResponse : BaseResponse
	{
		private readonly XmlDocument _document = new XmlDocument();

		public DigestResponse(DigestResponseType responseType)
		{
			XmlUtility.CreateMessage(_document, "DigestResponse", responseType.ToString(), "ResponseParams");
		}

		public DigestResponse(byte[] response)
			: this(Encoding.UTF8.GetString(response))
		{
		}

		public DigestResponse(string xml)
		{
			XmlUtility.LoadMessage(_document, xml);
			ReadMessages(_document.DocumentElement);
		}

		public DigestResponseType ResponseType
		{
			get { return (DigestResponseType)Enum.Parse(typeof(DigestResponseType), _document.DocumentElement.GetAttribute("Type")); }
		}

		public XmlElement ResponseParams
		{
			get { return _document.DocumentElement["ResponseParams"]; }
		}

		public string ToXMLString()
		{
			XmlElement root = _document.DocumentElement;
			foreach (string name in new string[] { "Errors", "Warnings" })
				if (root[name] != null)
					root.RemoveChild(root[name]);
			FillMessages(root);
			return XmlUtility.ToXmlString(_document);
		}

		public byte[] ToArray()
		{
			return Encoding.UTF8.GetBytes(ToXMLString());
		}
	}

	/// <summary>
	/// The answer to AnnotateStartQuery: the id of the new session.
	/// </summary>
	public class ProcessingStartedResponse : SessionParams
	{
		public ProcessingStartedResponse(string sessionID)
			: base(sessionID)
		{
		}

		public ProcessingStartedResponse(XmlElement element)
			: base(element)
		{
		}
	}

	/// <summary>
	/// The answer to GetProgressQuery while the session runs: the done part (0..1) and the stage.
	/// </summary>
	public class ProgressResponse
	{
		public readonly double Done;
		public readonly string Description;

		public ProgressResponse(double done, string description)
		{
			Done = done;
			Description = description;
		}

		public ProgressResponse(XmlElement element)
		{
			Done = XmlConvert.ToDouble(element.GetAttribute("Done"));
			Description = element.GetAttribute("Description");
		}

		public void FillXmlElement(XmlElement element)
		{
			element.SetAttribute("Done", XmlConvert.ToString(Done));
			element.SetAttribute("Description", Description);
		}
	}

	/// <summary>
	/// The answer to GetProgressQuery when the session is done: the sources, the settings and the documents.
	/// </summary>
	public class ProcessingFinishedResponse
	{
		public readonly List<string> Files = new List<string>();
		public readonly TextProcessParams QueryParams;
		public readonly List<Document> Documents = new List<Document>();

		public ProcessingFinishedResponse(List<string> files, TextProcessParams queryParams, List<Document> documents)
		{
			Files.AddRange(files);
			QueryParams = queryParams;
			Documents.AddRange(documents);
		}

		public ProcessingFinishedResponse(XmlElement element)
		{
			foreach (XmlElement file in element["Files"].GetElementsByTagName("File"))
				Files.Add(file.InnerText);
			QueryParams = new TextProcessParams(element["QueryParams"]);
			foreach (XmlElement document in element["Documents"].GetElementsByTagName("Document"))
				Documents.Add(new Document(document));
		}

		public void FillXmlElement(XmlElement element)
		{
			XmlElement files = XmlUtility.AddElement(element, "Files");
			foreach (string file in Files)
				XmlUtility.AddElement(files, "File").InnerText = file;
			QueryParams.FillXmlElement(XmlUtility.AddElement(element, "QueryParams"));
			XmlElement documents = XmlUtility.AddElement(element, "Documents");
			foreach (Document document in Documents)
				document.FillXmlElement(XmlUtility.AddElement(documents, "Document"));
		}
	}

	/// <summary>
	/// Progress of a processing: the done part (0..1) and the stage.
	/// </summary>
	public class DigestProgressArgs : EventArgs
	{
		public readonly string RequestID;
		public readonly double Done;
		public readonly string Stage;

		public DigestProgressArgs(double done, string stage)
			: this(String.Empty, done, stage)
		{
		}

		public DigestProgressArgs(string requestID, double done, string stage)
		{
			RequestID = requestID;
			Done = done;
			Stage = stage;
		}
	}

	public delegate void ProcessingProgressHandler(object sender, DigestProgressArgs args);
}

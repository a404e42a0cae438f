/*
 * Holds what the server returns for a request and moves it to and from XML. LogMessage, Fragment
 * and Document each read themselves from an XmlElement in a constructor and write back through
 * FillXmlElement. BaseResponse gives every response its error and warning lists and the Errors and
 * Warnings elements that carry them. A Document owns its paragraphs, digest sentences and
 * entities, and each Entity points back to its Document. TextProcessingResult gathers the
 * documents of one request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Ralrilor.Digest
{
	/// <summary>
	/// A message of the server or of a converter.
	/// </summary>
	public class LogMessage
	{
		public enum MessageType
		{
			Fatal,
			Error,
			Warning
		}

		public readonly MessageType Type;
		public readonly int Code;
		public readonly string Text;

		public LogMessage(MessageType type, string text)
		{
			Type = type;
			Text = text;
		}

		/// <summary>
		/// A message built from a code is always an error, while the type-and-text constructor
		/// leaves Code at 0.
		/// </summary>
		public LogMessage(int code, string text)
		{
			Type = MessageType.Error;
			Code = code;
			Text = text;
		}

		public LogMessage(XmlElement element)
		{
			// GetAttribute gives an empty string for a missing attribute, and parsing that throws,
			// so both Type and Code must be present. Enum.Parse accepts the member name that
			// FillXmlElement writes.
			Type = (MessageType)Enum.Parse(typeof(MessageType), element.GetAttribute("Type"));
			Code = int.Parse(element.GetAttribute("Code"), CultureInfo.InvariantCulture);
			Text = element.InnerText;
		}

		public void FillXmlElement(XmlElement element)
		{
			element.SetAttribute("Type", Type.ToString());
			// The invariant culture keeps the number in the form that int.Parse in the XML
			// constructor reads back on any machine.
			element.SetAttribute("Code", Code.ToString(CultureInfo.InvariantCulture));
			element.InnerText = Text;
		}

		public override string ToString()
		{
			return Text;
		}
	}

	/// <summary>
	/// Anything that may come with errors and warnings.
	/// </summary>
	public class BaseResponse
	{
		public List<LogMessage> Errors = new List<LogMessage>();
		public List<LogMessage> Warnings = new List<LogMessage>();

		public bool HaveErrors()
		{
			return Errors.Count > 0;
		}

		public bool HaveWarnings()
		{
			return Warnings.Count > 0;
		}

		/// <summary>
		/// Both list elements are written even when empty, Errors first and then Warnings.
		/// </summary>
		protected void FillMessages(XmlElement element)
		{
			AddMessages(element, "Errors", Errors);
			AddMessages(element, "Warnings", Warnings);
		}

		/// <summary>
		/// The indexer returns the first child element with that name, or null, and the private
		/// overload skips null. Messages are appended to the lists and do not replace existing
		/// ones.
		/// </summary>
		protected void ReadMessages(XmlElement element)
		{
			ReadMessages(element["Errors"], Errors);
			ReadMessages(element["Warnings"], Warnings);
		}

		private static void AddMessages(XmlElement element, string name, List<LogMessage> messages)
		{
			XmlElement list = XmlUtility.AddElement(element, name);
			foreach (LogMessage message in messages)
				message.FillXmlElement(XmlUtility.AddElement(list, "Message"));
		}

		private static void ReadMessages(XmlElement list, List<LogMessage> messages)
		{
			if (list == null)
				return;
			// GetElementsByTagName searches all descendants, not only direct children.
			foreach (XmlElement message in list.GetElementsByTagName("Message"))
				messages.Add(new LogMessage(message));
		}
	}

	/// <summary>
	/// A piece of text that the client shows: a digest sentence, a paragraph, an entry of an entity.
	/// </summary>
	public interface ITextSource
	{
		string Text { get; }
	}

	/// <summary>
	/// A piece of a document's text and where it starts in it.
	/// </summary>
	public class Fragment : ITextSource
	{
		private readonly int _start;
		private readonly string _text;

		public Fragment(int start, string text)
		{
			_start = start;
			_text = text;
		}

		/// <summary>
		/// Start is the offset of the text in the document. For example, Start 120 with the text
		/// "Hello." covers characters 120 to 125.
		/// </summary>
		public Fragment(XmlElement element)
		{
			_start = int.Parse(element.GetAttribute("Start"), CultureInfo.InvariantCulture);
			_text = element.InnerText;
		}

		public int Start
		{
			get { return _start; }
		}

		public string Text
		{
			get { return _text; }
		}

		public virtual void FillXmlElement(XmlElement element)
		{
			element.SetAttribute("Start", _start.ToString(CultureInfo.InvariantCulture));
			element.InnerText = _text;
		}
	}

	/// <summary>
	/// A paragraph of a document's text.
	/// </summary>
	public class Paragraph : Fragment
	{
		public Paragraph(int start, string text)
			: base(start, text)
		{
		}

		public Paragraph(XmlElement element)
			: base(element)
		{
		}

		/// <summary>
		/// Start + Length is the end offset, exclusive. For example, a paragraph at 40 with 25
		/// characters ends before 65.
		/// </summary>
		public int Length
		{
			get { return Text.Length; }
		}
	}

	/// <summary>
	/// The sentences chosen for a document's digest, in text order.
	/// </summary>
	public class DocumentDigest
	{
		public readonly List<Fragment> Sentences = new List<Fragment>();
	}

	/// <summary>
	/// Kinds of named entities; the two naming sets of the views are aliases.
	/// </summary>
	public enum EntityType
	{
		/// <summary>
		/// Each alias shares its value with the name above it, so Person and Persons compare equal.
		/// </summary>
		Common = 0,
		Unknown = Common,
		Address = 1,
		Addresses = Address,
		Person = 2,
		Persons = Person,
		Number = 3,
		Numbers = Number,
		PhoneNumber = 4,
		PhoneNumbers = PhoneNumber,
		Link = 5,
		Links = Link,
		Keyword = 6,
		GeoPlace = 7,
		AdditionalKeyword = 8
	}

	/// <summary>
	/// A keyword or a named entity found in a document, with its entries in the text.
	/// </summary>
	public class Entity
	{
		public readonly EntityType EntityType;
		public readonly Document Document;
		public readonly string Key;
		public readonly string Text;
		public readonly List<Fragment> Entries = new List<Fragment>();

		public Entity(EntityType type, Document document, string key, string text)
		{
			EntityType = type;
			Document = document;
			Key = key;
			Text = text;
		}
	}

	/// <summary>
	/// One text that the server processed: a source or a part of a container.
	/// </summary>
	public class Document : BaseResponse
	{
		public string Name;
		public string Text;
		/// <summary>
		/// Stays null when the XML had no Paragraphs element, which is distinct from an empty list.
		/// </summary>
		public List<Paragraph> Paragraphs;
		public readonly DocumentDigest Digest = new DocumentDigest();
		public readonly Dictionary<string, Entity> Entities = new Dictionary<string, Entity>();

		public Document(string name)
		{
			Name = name;
		}

		/// <summary>
		/// Text and Paragraphs are optional, but the Digest and Entities elements must exist,
		/// because their indexers are dereferenced directly.
		/// </summary>
		public Document(XmlElement element)
		{
			Name = element.GetAttribute("Name");
			ReadMessages(element);
			XmlElement text = element["Text"];
			if (text != null)
				Text = text.InnerText;
			XmlElement paragraphs = element["Paragraphs"];
			if (paragraphs != null)
			{
				Paragraphs = new List<Paragraph>();
				foreach (XmlElement paragraph in paragraphs.GetElementsByTagName("Paragraph"))
					Paragraphs.Add(new Paragraph(paragraph));
			}
			foreach (XmlElement sentence in element["Digest"].GetElementsByTagName("Sentence"))
				Digest.Sentences.Add(new Fragment(sentence));
			foreach (XmlElement item in element["Entities"].GetElementsByTagName("Entity"))
			{
				Entity entity = new Entity((EntityType)Enum.Parse(typeof(EntityType), item.GetAttribute("Type")),
					this, item.GetAttribute("Key"), item.GetAttribute("Text"));
				foreach (XmlElement entry in item.GetElementsByTagName("Fragment"))
					entity.Entries.Add(new Fragment(entry));
				// Dictionary.Add throws on a repeated key, so every Entity in the XML needs a
				// distinct Key.
				Entities.Add(entity.Key, entity);
			}
		}

		/// <summary>
		/// Scans all entities and returns a new list on each call, in the dictionary's enumeration
		/// order.
		/// </summary>
		public List<Entity> GetEntities(EntityType type)
		{
			List<Entity> entities = new List<Entity>();
			foreach (Entity entity in Entities.Values)
				if (entity.EntityType == type)
					entities.Add(entity);
			return entities;
		}

		/// <summary>
		/// Writes the layout that the XML constructor reads: the Name attribute, the messages, Text
		/// and Paragraphs only when set, then Digest and Entities always, even when empty.
		/// </summary>
		public void FillXmlElement(XmlElement element)
		{
			element.SetAttribute("Name", Name);
			FillMessages(element);
			if (Text != null)
				XmlUtility.AddElement(element, "Text").InnerText = Text;
			if (Paragraphs != null)
			{
				XmlElement paragraphs = XmlUtility.AddElement(element, "Paragraphs");
				foreach (Paragraph paragraph in Paragraphs)
					paragraph.FillXmlElement(XmlUtility.AddElement(paragraphs, "Paragraph"));
			}
			XmlElement digest = XmlUtility.AddElement(element, "Digest");
			foreach (Fragment sentence in Digest.Sentences)
				sentence.FillXmlElement(XmlUtility.AddElement(digest, "Sentence"));
			XmlElement entities = XmlUtility.AddElement(element, "Entities");
			foreach (Entity entity in Entities.Values)
			{
				XmlElement item = XmlUtility.AddElement(entities, "Entity");
				// The type is written as a number, which avoids the ambiguity of alias names.
				// Enum.Parse in the reader accepts the numeric string.
				item.SetAttribute("Type", ((int)entity.EntityType).ToString(CultureInfo.InvariantCulture));
				item.SetAttribute("Key", entity.Key);
				item.SetAttribute("Text", entity.Text);
				foreach (Fragment entry in entity.Entries)
					entry.FillXmlElement(XmlUtility.AddElement(item, "Fragment"));
			}
		}
	}

	/// <summary>
	/// What the client gets for one request: the documents made of its sources.
	/// </summary>
	public class TextProcessingResult : BaseResponse
	{
		public List<Document> Documents = new List<Document>();
		public List<string> Files = new List<string>();
		public TextProcessParams QueryParams;
	}
}

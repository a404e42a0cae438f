using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Ralrilor.Digest
{
	/// <summary>
	/// Returns the whole length of a frame from its first bytes.
	/// </summary>
	public delegate ulong DataPassedSizeHandler(byte[] head);

	/// <summary>
	/// Kinds of segments in a frame.
	/// </summary>
	public enum SegmentType
	{
		AutentificationSegment = 0,
		XmlSegment = 1,
		RequestText = XmlSegment,
		PlainTextSegment = 2,
		BinaryTextSegment = 3
	}

	/// <summary>
	/// Who sends a request. The server asks for nothing yet, so it holds nothing.
	/// </summary>
	public class Autentification
	{
	}

	/// <summary>
	/// The query (or response) segment of a frame: XML as bytes.
	/// </summary>
	public class QuerySegment
	{
		public readonly SegmentType SegmentType;
		public readonly byte[] QueryAsBinary;

		public QuerySegment(SegmentType segmentType, byte[] query)
		{
			SegmentType = segmentType;
			QueryAsBinary = query;
		}

		public static QuerySegment CreateAutentificationSegment(Autentification autentification)
		{
			return new QuerySegment(SegmentType.AutentificationSegment, new byte[0]);
		}
	}

	/// <summary>
	/// One source sent to the server: the bytes of a file, or a plain text, with its name.
	/// </summary>
	public class TextSegment
	{
		public readonly SegmentType SegmentType;
		public readonly string Name;
		public readonly byte[] Data;

		public TextSegment(SegmentType segmentType, string name, byte[] data)
		{
			SegmentType = segmentType;
			Name = name;
			Data = data;
		}

		public bool IsPlainText
		{
			get { return SegmentType == SegmentType.PlainTextSegment; }
		}

		public string Text
		{
			get { return Encoding.UTF8.GetString(Data); }
		}

		public static TextSegment CreateBinaryTextSegment(string path)
		{
			return new TextSegment(SegmentType.BinaryTextSegment, Path.GetFileName(path), File.ReadAllBytes(path));
		}

		public static TextSegment CreatePlainTextSegment(string name, string text)
		{
			return new TextSegment(SegmentType.PlainTextSegment, name, Encoding.UTF8.GetBytes(text));
		}
	}

	/// <summary>
	/// A frame of the digest protocol: the whole length (8 bytes), the number of segments (4 bytes),
	/// then each segment as its type (4 bytes), its UTF-8 name (4 bytes of length, then the name)
	/// and its data (8 bytes of length, then the data). Numbers are little-endian.
	/// A frame holds an authentification segment, a query segment and the text segments.
	/// </summary>
	public class DigestTransportProtocol
	{
		public const int CountBytesToDetectSize = 8;

		private QuerySegment _autentification;
		private QuerySegment _query;
		private List<TextSegment> _textSegments = new List<TextSegment>();

		public DigestTransportProtocol(QuerySegment autentification, QuerySegment query)
		{
			_autentification = autentification;
			_query = query;
		}

		public DigestTransportProtocol(QuerySegment autentification, QuerySegment query, List<TextSegment> textSegments)
			: this(autentification, query)
		{
			_textSegments.AddRange(textSegments);
		}

		public DigestTransportProtocol(QuerySegment query, List<TextSegment> textSegments)
			: this(null, query, textSegments)
		{
		}

		public DigestTransportProtocol(byte[] frame)
		{
			using (BinaryReader reader = new BinaryReader(new MemoryStream(frame, false)))
			{
				if (reader.ReadUInt64() != (ulong)frame.Length)
					throw new InvalidDataException("The frame size does not match its header.");
				int count = reader.ReadInt32();
				for (int i = 0; i < count; i++)
				{
					SegmentType type = (SegmentType)reader.ReadInt32();
					string name = Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
					long length = reader.ReadInt64();
					if (length < 0 || length > frame.Length)
						throw new InvalidDataException("A segment is larger than its frame.");
					byte[] data = reader.ReadBytes((int)length);
					if (type == SegmentType.AutentificationSegment)
						_autentification = new QuerySegment(type, data);
					else if (type == SegmentType.XmlSegment)
						_query = new QuerySegment(type, data);
					else
						_textSegments.Add(new TextSegment(type, name, data));
				}
			}
		}

		public QuerySegment GetQuerySegment()
		{
			return _query;
		}

		public List<TextSegment> TextSegments
		{
			get { return _textSegments; }
		}

		public byte[] AsByteArray()
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
			{
				writer.Write((ulong)0);
				List<QuerySegment> querySegments = new List<QuerySegment>();
				if (_autentification != null)
					querySegments.Add(_autentification);
				if (_query != null)
					querySegments.Add(_query);
				writer.Write(querySegments.Count + _textSegments.Count);
				foreach (QuerySegment segment in querySegments)
					WriteSegment(writer, segment.SegmentType, "", segment.QueryAsBinary);
				foreach (TextSegment segment in _textSegments)
					WriteSegment(writer, segment.SegmentType, segment.Name, segment.Data);
				writer.Seek(0, SeekOrigin.Begin);
				writer.Write((ulong)stream.Length);
			}
			return stream.ToArray();
		}

		private static void WriteSegment(BinaryWriter writer, SegmentType type, string name, byte[] data)
		{
			byte[] nameBytes = Encoding.UTF8.GetBytes(name);
			writer.Write((int)type);
			writer.Write(nameBytes.Length);
			writer.Write(nameBytes);
			writer.Write((long)data.Length);
			writer.Write(data);
		}

		/// <summary>
		/// The whole length of a frame, header included, read from its first CountBytesToDetectSize bytes.
		/// </summary>
		public static ulong GetStreamSize(byte[] head)
		{
			return BitConverter.ToUInt64(head, 0);
		}
	}
}

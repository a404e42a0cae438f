/*
 * Builds and parses the XML requests that the client sends to the digest server. DigestQuery holds
 * an XmlDocument whose root element, DigestQuery, carries the query type in a Type attribute and
 * has a QueryParams child. The parameter classes fill or read that child through FillXmlElement
 * and their XmlElement constructors. Messages travel as UTF-8 bytes made by ToArray and read back
 * by the byte-array constructor. GlobalParam writes only the parts a GlobalParamQuery asks for.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Ralrilor.Digest
{
	public enum DigestQueryType
	{
		GetGlobalParamQuery,
		AnnotateStartQuery,
		/// <summary>
		/// Digest is an alias of AnnotateStartQuery, so either name written into Type parses back
		/// to the same value.
		/// </summary>
		Digest = AnnotateStartQuery,
		GetProgressQuery,
		TerminateQuery
	}

	/// <summary>
	/// A request to the server: its type and the XML of its parameters.
	/// </summary>
	public class DigestQuery
	{
		private readonly XmlDocument _document = new XmlDocument();

		public DigestQuery(DigestQueryType queryType)
		{
			XmlUtility.CreateMessage(_document, "DigestQuery", queryType.ToString(), "QueryParams");
		}

		/// <summary>
		/// The bytes must be UTF-8 XML, as ToArray writes it, and LoadMessage keeps its whitespace.
		/// </summary>
		public DigestQuery(byte[] query)
		{
			XmlUtility.LoadMessage(_document, Encoding.UTF8.GetString(query));
		}

		public DigestQueryType QueryType
		{
			// The type is parsed from the attribute on every read instead of being stored.
			get { return (DigestQueryType)Enum.Parse(typeof(DigestQueryType), _document.DocumentElement.GetAttribute("Type")); }
		}

		public XmlElement QueryParams
		{
			// Null when the root has no QueryParams element.
			get { return _document.DocumentElement["QueryParams"]; }
		}

		public byte[] ToArray()
		{
			// ToXmlString entitizes line breaks so that parameter texts survive the round trip
			// unchanged.
			return Encoding.UTF8.GetBytes(XmlUtility.ToXmlString(_document));
		}
	}

	/// <summary>
	/// Parameters of a GetGlobalParamQuery: which global parameters are wanted.
	/// </summary>
	public class GlobalParamQuery
	{
		public readonly GlobalParam.Params Params;

		public GlobalParamQuery(GlobalParam.Params requiredParams)
		{
			Params = requiredParams;
		}

		public GlobalParamQuery(XmlElement element)
		{
			// Params is a flags enum, so the attribute may hold several names. For example, value
			// 5 is written as "Version, MaxQuerySize", and Enum.Parse reads that comma form back.
			Params = (GlobalParam.Params)Enum.Parse(typeof(GlobalParam.Params), element.GetAttribute("Params"));
		}

		public void FillXmlElement(XmlElement element)
		{
			element.SetAttribute("Params", Params.ToString());
		}
	}

	/// <summary>
	/// Parameters that name one processing session.
	/// </summary>
	public class SessionParams
	{
		public readonly string SessionID;

		public SessionParams(string sessionID)
		{
			SessionID = sessionID;
		}

		public SessionParams(XmlElement element)
		{
			SessionID = element.GetAttribute("SessionID");
		}

		public void FillXmlElement(XmlElement element)
		{
			element.SetAttribute("SessionID", SessionID);
		}
	}

	public class ProgressQuery : SessionParams
	{
		public ProgressQuery(string sessionID)
			: base(sessionID)
		{
		}

		public ProgressQuery(XmlElement element)
			: base(element)
		{
		}
	}

	public class TerminateQuery : SessionParams
	{
		public TerminateQuery(string sessionID)
			: base(sessionID)
		{
		}

		public TerminateQuery(XmlElement element)
			: base(element)
		{
		}
	}

	/// <summary>
	/// Global parameters of the server.
	/// </summary>
	public class GlobalParam
	{
		[Flags]
		public enum Params
		{
			/// <summary>
			/// The values are powers of two so that they combine as flags.
			/// </summary>
			Version = 1,
			SupportedLanguages = 2,
			MaxQuerySize = 4
		}

		/// <summary>
		/// The server's name and copyright and the versions of the protocol it supports.
		/// </summary>
		public class ServerVersion
		{
			public string Name;
			public string Copyright;
			public string MinVersion;
			public string MaxVersion;
		}

		public ServerVersion Version;
		public List<CultureInfo> Languages;
		public long MaxQuerySize;

		public GlobalParam()
		{
		}

		/// <summary>
		/// Every part is optional: a missing Version or Languages element leaves that field null,
		/// and a missing MaxQuerySize element leaves 0.
		/// </summary>
		public GlobalParam(XmlElement element)
		{
			XmlElement version = element["Version"];
			if (version != null)
			{
				Version = new ServerVersion();
				Version.Name = version.GetAttribute("Name");
				Version.Copyright = version.GetAttribute("Copyright");
				Version.MinVersion = version.GetAttribute("MinVersion");
				Version.MaxVersion = version.GetAttribute("MaxVersion");
			}
			XmlElement languages = element["Languages"];
			if (languages != null)
			{
				Languages = new List<CultureInfo>();
				foreach (XmlElement language in languages.GetElementsByTagName("Language"))
					Languages.Add(LanguagesUtilites.XmlStringToLanguage(language.InnerText));
			}
			XmlElement maxQuerySize = element["MaxQuerySize"];
			if (maxQuerySize != null)
				MaxQuerySize = long.Parse(maxQuerySize.InnerText, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes the parameters that are asked for.
		/// </summary>
		public void FillXmlElement(XmlElement element, Params requiredParams)
		{
			// Version and Languages are written only when they are asked for and are not null,
			// while MaxQuerySize is written whenever it is asked for, even as 0. For example,
			// requiredParams 6 writes Languages, if set, and MaxQuerySize.
			if ((requiredParams & Params.Version) != 0 && Version != null)
			{
				XmlElement version = XmlUtility.AddElement(element, "Version");
				version.SetAttribute("Name", Version.Name);
				version.SetAttribute("Copyright", Version.Copyright);
				version.SetAttribute("MinVersion", Version.MinVersion);
				version.SetAttribute("MaxVersion", Version.MaxVersion);
			}
			if ((requiredParams & Params.SupportedLanguages) != 0 && Languages != null)
			{
				XmlElement languages = XmlUtility.AddElement(element, "Languages");
				foreach (CultureInfo language in Languages)
					XmlUtility.AddElement(languages, "Language").InnerText = LanguagesUtilites.LanguageToXmlString(language);
			}
			if ((requiredParams & Params.MaxQuerySize) != 0)
				XmlUtility.AddElement(element, "MaxQuerySize").InnerText = MaxQuerySize.ToString(CultureInfo.InvariantCulture);
		}
	}
}

using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Ralrilor.Digest
{
	/// <summary>
	/// Objects to XML strings and back.
	/// </summary>
	public static class XmlUtility
	{
		public static T XmlStr2Obj<T>(string xml)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(T));
			using (StringReader reader = new StringReader(xml))
			{
				return (T)serializer.Deserialize(reader);
			}
		}

		public static string Obj2XmlStr(object obj)
		{
			XmlSerializer serializer = new XmlSerializer(obj.GetType());
			using (StringWriter writer = new StringWriter())
			{
				serializer.Serialize(writer, obj);
				return writer.ToString();
			}
		}

		public static XmlElement AddElement(XmlElement parent, string name)
		{
			return (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement(name));
		}

		/// <summary>
		/// A query or a response of the protocol: a root element with its type and an element for its parameters.
		/// </summary>
		public static void CreateMessage(XmlDocument document, string rootName, string type, string paramsName)
		{
			XmlElement root = document.CreateElement(rootName);
			root.SetAttribute("Type", type);
			document.AppendChild(root);
			AddElement(root, paramsName);
		}

		public static void LoadMessage(XmlDocument document, string xml)
		{
			document.PreserveWhitespace = true;
			document.LoadXml(xml);
		}

		/// <summary>
		/// Writes a node so that line breaks in texts and attributes come back unchanged when it is read.
		/// </summary>
		public static string ToXmlString(XmlNode node)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.NewLineHandling = NewLineHandling.Entitize;
			settings.OmitXmlDeclaration = true;
			StringBuilder builder = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(builder, settings))
			{
				node.WriteTo(writer);
			}
			return builder.ToString();
		}
	}
}

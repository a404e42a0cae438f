/*
 * Saves an object as XML with XmlSerializer built for its runtime type, and loads it back after
 * CanDeserialize confirms that the file's root element matches the requested type.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace Ralrilor
{
	/// <summary>
	/// Summary description for BaseSerializator.
	/// </summary>
	[Serializable]
	public class BaseSerializator
	{
		#region Methods
		public void SaveToFile(String fileName)
		{
			String path = Path.GetDirectoryName(fileName);
			// An empty directory part means a bare file name, which is written to the current
			// directory, so no directory is created.
			if (path != "" && !Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			XmlSerializer serializer = new XmlSerializer(GetType());
			using (StreamWriter writer = new StreamWriter(fileName))
			{
				serializer.Serialize(writer, this);
			}
		}
		public static object LoadFromFile(String fileName, Type type)
		{
			XmlSerializer serializer = new XmlSerializer(type);
			using (StreamReader reader = new StreamReader(fileName))
			{
				using (XmlTextReader xmlReader = new XmlTextReader(reader))
				{
					xmlReader.XmlResolver = null;
					if (serializer.CanDeserialize(xmlReader))
					{
						// The check has already read from the first reader, so a new reader opens
						// the file again from its start.
						using (StreamReader deserializationReader = new StreamReader(fileName))
						{
							return serializer.Deserialize(deserializationReader);
						}
					}
					else
					{
						throw new Exception("Bad file format: \"" + fileName + "\". Deserialization is impossible");
					}
				}
			}
		}
		#endregion
	}
}

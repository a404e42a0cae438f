/*
 * Holds a server address and port, saves them to an XML file and loads them back, and supplies a
 * shared default path for that file. OptionsFilePath is computed once per process and cached.
 * SaveToFile serializes with the object's runtime type, while LoadFromFile uses the type the
 * caller names.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace Ralrilor.Digest
{
	[Serializable()]
	[XmlRoot("ClientConnectionSettings")]
	public class ClientTCPConnectionSettings
	{
		private static string optionsFilePath = null;
		public static string OptionsFilePath
		{
			get
			{
				// The folder name carries the assembly's major and minor version, so version 2.3
				// gives a folder ending in "v.2.3". Reading the path creates the folder if needed.
				if (optionsFilePath == null)
				{
					Version version = Assembly.GetExecutingAssembly().GetName().Version;
					string CommonApplicationData = Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
					string AppFolder = Path.Combine(CommonApplicationData, "RalriLor Digest Client v." + version.Major + "." + version.Minor);

					if (!Directory.Exists(AppFolder))
						Directory.CreateDirectory(AppFolder);					

					optionsFilePath = Path.Combine(AppFolder, "tcpclient.settings");
				}
				return optionsFilePath;
			}
		}

		#region Поля
		/// <summary>
		/// Defaults are kept by the parameterless constructor and whenever the XML lacks the
		/// element.
		/// </summary>
		private string serverAddress = "127.0.0.1";
		[XmlElement("ServerAddress")]
		public string ServerAddress
		{
			get { return serverAddress; }
			set { serverAddress = value; }
		}

		private int portNumber = 800;
		[XmlElement("PortNumber")]
		public int PortNumber
		{
			get { return portNumber; }
			set { portNumber = value; }
		}
		#endregion

		public ClientTCPConnectionSettings()
		{
		}

		public ClientTCPConnectionSettings(string serverAddress, int portNumber)
		{
			this.ServerAddress = serverAddress;
			this.PortNumber = portNumber;
		}
		
		#region сериализация
		public void SaveToFile(string filename)
		{
			string directory = Path.GetDirectoryName(filename);
			if (!Directory.Exists(directory))
				Directory.CreateDirectory(directory);
			
			XmlSerializer writer = new XmlSerializer(this.GetType());
			using (StreamWriter file = new StreamWriter(filename))
			{
				writer.Serialize(file, this);
			}
		}

		/// <summary>
		/// Returns null when the file is missing or its root element doesn't match type. The type
		/// argument lets a caller load a derived settings class, which is then cast to this type.
		/// </summary>
		public static ClientTCPConnectionSettings LoadFromFile(string FileName, Type type)
		{
			if (!File.Exists(FileName))
				return null;

			XmlSerializer reader = new XmlSerializer(type);
			using (StreamReader file = new StreamReader(FileName))
			using (XmlTextReader xmlfile = new XmlTextReader(file))
			{
				// External resources referenced by the XML are not resolved while checking it.
				xmlfile.XmlResolver = null;
				if (reader.CanDeserialize(xmlfile))
				{
					// A second reader reopens the file so Deserialize starts from the beginning,
					// rather than reusing the XmlTextReader that was checked above.
					using (StreamReader file2 = new StreamReader(FileName))
						return (ClientTCPConnectionSettings)reader.Deserialize(file2);
				}
				else
					return null;
			}
		}
		#endregion
	}	
}

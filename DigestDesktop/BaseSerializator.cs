/*
 * Serializes an object to XML with XmlSerializer and reads it back, through either a file or a
 * stream. SaveToFile creates any missing directory, then hands a new FileStream to SaveToStream.
 * LoadFromFile opens the file read-only and passes it to LoadFromStream, which reads with external
 * resolution turned off. A static property builds a shared data folder named after the assembly's
 * major and minor version, creating it on first use.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Ralrilor.Digest
{
    [Serializable]
    public class BaseSerializator
    {
        public static string LanroRaServicesAppDir
        {
            get
            {
                Version appVer = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                string path = Path.Combine(
                                           Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                           @"RalriLor Digest Server Services v." +
                                            appVer.Major + "." + appVer.Minor);
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);
                return path;
            }
        }

        public void SaveToFile(String fileName)
        {
            string dirname = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(dirname))
                Directory.CreateDirectory(dirname);
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                SaveToStream(stream);
            }
        }

        public void SaveToStream(Stream stream)
        {
            // GetType() rather than the declared type, so a derived class writes its own public
            // members too.
            XmlSerializer serializer = new XmlSerializer(this.GetType());
            serializer.Serialize(stream, this);
        }

        public static object LoadFromFile(string fileName, Type type)
        {
            return LoadFromStream(new FileStream(fileName, FileMode.Open, FileAccess.Read), type);
        }

        public static object LoadFromStream(Stream stream, Type type)
        {
            XmlSerializer serializer = new XmlSerializer(type);
            using (XmlReader reader = new XmlTextReader(stream) { XmlResolver = null })
            {
                // CanDeserialize checks that the root element fits the type; a file with any other
                // root throws instead of returning null.
                if (serializer.CanDeserialize(reader))
                {
                    return serializer.Deserialize(reader);
                }
                else
                    throw new Exception("Bad file format. Deserialization is impossible");
            }
        }
    }
}

/*
 * Saves a stack of file paths as an XML document of File elements and reads them back into a
 * stack. SaveFiles writes in stack order, top first, skipping duplicates and stopping at count
 * entries. LoadListFiles collects text in document order and pushes it in reverse, so the first
 * saved path ends up on top again. Any failure in either method is rethrown as an IOException with
 * a fixed message, without the original exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Ralrilor.Digest
{
    public class RecentFilesSaver
    {
        public static readonly string FileName = "recent.settings";
        /// <summary>
        /// Enumerating a Stack goes from the top. With a, b, a, c and count 2, it writes a and b. A
        /// count of 0 or less never matches, so every distinct path is written.
        /// </summary>
        public void SaveFiles(string fileSettingsPath, Stack<string> files, int count)
        {
            Dictionary<int, string> storedfiles = new Dictionary<int, string>();

            try 
	        {
                XmlDocument doc = new XmlDocument();

                doc.LoadXml("<RecentFiles></RecentFiles>");
               
                foreach (string f in files)
                {
                    if (storedfiles.ContainsValue(f) == false)
                    {
                        storedfiles.Add(storedfiles.Count, f);
                        XmlElement fileElement = doc.CreateElement("File");
                        fileElement.InnerText = f;
                        doc.DocumentElement.AppendChild(fileElement);

                        if (storedfiles.Count == count)
                        {
                            break;
                        }
                    }
                }

                // Replaces any existing file at the path.
                doc.Save(fileSettingsPath);
	        }
	        catch
	        {
                throw new IOException("Can't create a list of recent files. Current file is in use ");
	        }
        }

        public Stack<string> LoadListFiles(string fileSettingsPath)
        {
            Stack<string> files = new Stack<string>();
            
            Dictionary<int, string> storedfiles = new Dictionary<int, string>();
            
            try
            {
                using (XmlTextReader reader = new XmlTextReader(fileSettingsPath))
                {
                    // With no resolver, external DTDs or entities referenced by the file are not
                    // fetched.
                    reader.XmlResolver = null;
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Text)
                        {
                            // Every text node counts, wherever it appears; an empty File element
                            // has no text node and is skipped.
                            storedfiles.Add(storedfiles.Count, reader.Value);
                        }
                    }
                }
            }
            catch 
	        {
                throw new IOException("Can't read file :" + fileSettingsPath + " or file didn't exist");
	        }
            
            int i;
            // Pushing from the last entry back makes the first one the top: saved a, b, c become a
            // stack with a on top.
            for (i = storedfiles.Count; i > 0; i--)
            {
                files.Push(storedfiles[i - 1]);
            }
            return files;
        }
    }
}

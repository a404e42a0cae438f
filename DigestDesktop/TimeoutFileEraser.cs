/*
 * Deletes stale files from a single folder and persists that cleanup configuration as XML. The
 * configuration is a folder path, a timeout in seconds and an optional list of extensions. It is
 * set through the properties or read by LoadFromXml, and SaveToXml writes the same layout back.
 * Erase looks only at the folder's top level and deletes each file whose extension is listed (or
 * any file when the list is null or empty) and whose last access is older than the timeout. A
 * deletion that throws is reported through AccessDenied instead of stopping the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Ralrilor.Digest
{
    public class TimeoutFileEraser
    {
        /// <summary>
        /// Skeleton document; the child elements are appended under this root when saving.
        /// </summary>
        private const string _rootElement = "<TimeoutFileEraser></TimeoutFileEraser>";
        private const string _elementFolderName = "Folder";
        private const string _elementTimeoutName = "Timeout";
        private const string _elementExtRootName = "Extensions";
        private const string _elementExtName = "Extension";

        private string _Folder;
        public string Folder
        {
            set { _Folder = value; }
            get { return _Folder; }
        }

        private int _Timeout;
        public int Timeout
        {
            set { _Timeout = value; }
            get { return _Timeout; }
        }

        private List<string> _Extensions;
        public List<string> Extensions
        {
            set { _Extensions = value; }
            get { return _Extensions; }
        }

        public class FileAccessEventArgs : EventArgs
        {
            public readonly string FilePath;
            public FileAccessEventArgs(string filepath)
            {
                this.FilePath = filepath;
            }
        }
        public delegate void FileAccessEventHandler(object sender, FileAccessEventArgs args);
        public event FileAccessEventHandler AccessDenied;
        /// <summary>
        /// With no subscribers a denied deletion is silently ignored.
        /// </summary>
        protected virtual void OnAccessDenied(FileAccessEventArgs args)
        {
            if (AccessDenied != null)
            {
                AccessDenied(this, args);
            }
        }

        public void SaveToXml(string filePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(_rootElement);
            XmlElement root = doc.DocumentElement;
            CreateNewXmlElement(doc, root, _elementFolderName, _Folder);
            CreateNewXmlElement(doc, root, _elementTimeoutName, _Timeout.ToString());

            // All extensions go under one parent element, one child element each, so an empty list
            // still writes an empty parent that LoadFromXml can find.
            XmlElement extRoot = CreateNewXmlElement(doc, root, _elementExtRootName, "");
            // No list, like an empty one, means files of every extension.
            foreach (string extension in Extensions ?? new List<string>())
            {
                CreateNewXmlElement(doc, extRoot, _elementExtName, extension);
            }
            // Overwrites any existing file at the path.
            using (StreamWriter stream = new StreamWriter(filePath))
            {
                stream.Write(doc.OuterXml);
            }
        }

        private XmlElement CreateNewXmlElement(XmlDocument doc, XmlElement rootElement, string elementName, string elementInnerText)
        {
            XmlElement resultElement = doc.CreateElement(elementName);
            resultElement.InnerText = elementInnerText;
            rootElement.AppendChild(resultElement);
            return resultElement;
        }

        public static TimeoutFileEraser LoadFromXml(string filePath)
        {
            TimeoutFileEraser result = new TimeoutFileEraser();
            XmlDocument doc = new XmlDocument();
            // With no resolver, Load does not fetch external resources such as DTDs.
            doc.XmlResolver = null;
            doc.Load(filePath);

            // The indexer returns the first child element of that name, so a missing element gives
            // null and reading InnerText throws.
            result._Folder = doc.DocumentElement[_elementFolderName].InnerText;

            // Non-numeric timeout text makes Convert.ToInt32 throw.
            result._Timeout = Convert.ToInt32(doc.DocumentElement[_elementTimeoutName].InnerText);

            XmlElement extRootElem = doc.DocumentElement[_elementExtRootName];
            result._Extensions = new List<string>();

            foreach (XmlNode extNode in extRootElem.ChildNodes)
            {
                // Only element children count, so comments and whitespace inside the parent are
                // skipped. An empty parent gives an empty list, which matches every extension.
                if (extNode is XmlElement)
                {
                    result._Extensions.Add(extNode.InnerText);
                }
            }

            return result;
        }

        public void Erase()
        {
            DirectoryInfo di = new DirectoryInfo(_Folder);
            // Lists only direct entries, both files and subdirectories; NeedToDeleteFile discards
            // the subdirectories.
            foreach (FileSystemInfo fi in di.GetFileSystemInfos())
            {
                if (NeedToDeleteFile(fi))
                {
                    try
                    {
                        fi.Delete();
                    }
                    catch
                    {
                        // Any exception from Delete is reported with the full path, and the loop
                        // goes on to the next entry.
                        OnAccessDenied(new FileAccessEventArgs(fi.FullName));
                    }
                }
            }
        }

        private bool NeedToDeleteFile(FileSystemInfo finfoInTargDir)
        {
            if (!(finfoInTargDir is FileInfo))
                return false;

            if (!HasAcessibleExtention(finfoInTargDir))
                return false;

            return IsOldFile(finfoInTargDir);
        }

        private bool IsOldFile(FileSystemInfo finfoInTargDir)
        {
            // For example, with Timeout 3600 a file last accessed 90 minutes ago gives 5400
            // seconds, which is greater than 3600, so it is deleted. A file at exactly 3600
            // seconds is kept.
            TimeSpan delta = DateTime.Now - finfoInTargDir.LastAccessTime;
            TimeSpan timeout = TimeSpan.FromSeconds(_Timeout);
            if (delta > timeout)
                return true;

            return false;
        }

        private bool HasAcessibleExtention(FileSystemInfo finfoInTargDir)
        {
            if (_Extensions == null || _Extensions.Count == 0)
                return true;
            foreach (String extension in _Extensions)
            {
                // FileInfo.Extension includes the leading dot, so list entries must include it
                // too, such as ".tmp". The comparison ignores case.
                if (string.Compare(extension, finfoInTargDir.Extension, true) == 0)
                    return true;
            }
            return false;
        }
    }
}

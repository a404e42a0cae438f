/*
 * Reads the file masks from an XML file and answers whether every file in a list has one of those
 * extensions. The constructor keeps the text of the last FileMasks element it meets. It pulls out
 * each run that starts with a dot and ends before a pipe, and stores each in lower case.
 * IsSupportedFormat lower-cases each file's extension and looks it up among those values.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.IO;
using System.Xml;
namespace Ralrilor.Digest
{
    class FormatSupportChecker
    {
        public static readonly string FileName = "ShellMenuItems.xml";
        public static readonly string FilePath = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), FileName);
        public static string _nodeName = "FileMasks";

        private Dictionary<int, string> _supportedFormats = new Dictionary<int, string>();

        public Dictionary<int,string>.ValueCollection SupportedFormats
        {
            get
            {
                return _supportedFormats.Values;
            }
        }

        public FormatSupportChecker(string fileName)
        {
            string masks = "";
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(fileName);
                reader.XmlResolver = null;
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        if (reader.Name == _nodeName)
                            masks = reader.ReadString();
                    }
                }
                // For example, "*.doc|*.pdf" gives ".doc" and ".pdf"; the leading "*" is never
                // part of a match.
                MatchCollection matches = Regex.Matches(masks, @"\.[^\|]+", RegexOptions.IgnoreCase);
                foreach (Match match in matches)
                {
                    // The keys are just insertion counts; every lookup goes by value.
                    _supportedFormats.Add(_supportedFormats.Count, match.Value.ToLowerInvariant());
                }
            }
            catch
            {
                // Any failure, including malformed XML, becomes this IOException and the original
                // exception is dropped; the message names FileName, not the path passed in.
                throw new IOException("Can't read file :" + FileName + " or file didn't exist");
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
        }

        public bool IsSupportedFormat(IEnumerable<string> filesList)
        {
            foreach (string file in filesList)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                // An empty list gives true. A file with no extension gives an empty string, which
                // never matches, since every stored mask starts with a dot.
                if (!_supportedFormats.ContainsValue(ext))
                {
                    return false;
                }
            }
            return true;
        }
    }
}

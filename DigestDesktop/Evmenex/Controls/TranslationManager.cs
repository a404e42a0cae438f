/*
 * Keeps every language file found beside the program, along with the one chosen as current, for
 * the whole application. Files named after a mask are loaded, and each gets an uppercase ID taken
 * from its file name. The current file is the one whose ID matches CurrentLanguage, or an empty
 * file when none does, so lookups then return their defaults. Reloading the files, changing the
 * language or calling UpdateLanguageInfo raises LanguageChanged, which TranslationAgent instances
 * use to retranslate their controls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace Evmenex.Controls
{
    public static class TranslationManager
    {
        /// <summary>
        /// By default the mask is the executable's name without its extension, and the path is its
        /// folder.
        /// </summary>
        static TranslationManager()
        {
            lngFilesMask = null;
            lngFilesPath = null;
            lngFilesMask = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
            lngFilesPath = Path.GetDirectoryName(Application.ExecutablePath);
            RereadLngFiles();
        }

        private static string lngFilesMask = null;
        public static string LngFilesMask {
            get { return lngFilesMask; }
            }

        private static string lngFilesPath = null;
        public static string LngFilesPath {
            get { return lngFilesPath; }
            }

        /// <summary>
        /// Reloads all files at once, replacing the previous set, and raises LanguageChanged.
        /// </summary>
        public static void SetLngPathAndMask(string path, string mask)
            {
            lngFilesMask = mask;
            lngFilesPath = path;
            RereadLngFiles();
            }




        public static LngFile CurrentFile {
            get { return currentFile; }
            }


        /// <summary>
        /// Loads every file matching mask + "*.lng". A file that fails to parse, or whose ID
        /// repeats one already loaded, is reported in a message box and left out; the remaining
        /// files still load.
        /// </summary>
        private static void RereadLngFiles()
            {
            LngFiles.Clear();
            string[] files = Directory.GetFiles(lngFilesPath, lngFilesMask + "*.lng");
            foreach (string file in files)
                {
                try
                    {
                    LngFile lf = new LngFile(file);
                    lf.ID = GetIDFromFilename(lngFilesMask, file);
                    // A file with no ID part in its name is keyed by its full path instead.
                    if (lf.ID == null)
                        lf.ID = file;

                    LngFiles.Add(lf.ID, lf);
                    }
                catch(Exception e)
                    {
                    System.Windows.Forms.MessageBox.Show("Error at loading file \"" + file + "\":\r\n" + e);
                    continue;
                    }
                    
                }
            SetCurrentFile();
            OnLanguageChanged();

            }

        /// <summary>
        /// Skips the mask plus one separator character, then drops the extension. With the mask
        /// "Digest", "Digest.en.lng" gives "EN". "Digest.lng" is too short for an ID, so it gives
        /// null.
        /// </summary>
        private static string GetIDFromFilename(string mask, string filename)
            {
            filename = Path.GetFileName(filename);
            if (filename.Length < mask.Length + 1 + LngExtension.Length) //no ID between the mask and the extension
                return null;
            string res = filename.Substring(mask.Length + 1);
            res = res.Substring(0, res.Length - LngExtension.Length);
            return res.ToUpperInvariant();
            }

        const string LngExtension = ".lng";





        private static readonly Dictionary<string, LngFile> LngFiles = new Dictionary<string, LngFile>();
        /// <summary>
        /// An empty file returned for any unknown or null ID, so lookups fall back to their
        /// defaults.
        /// </summary>
        private static readonly LngFile DefFile = new LngFile();
        private static LngFile currentFile = DefFile;


        /// <summary>
        /// The ID match ignores case, because both the stored IDs and the argument are uppercased.
        /// </summary>
        public static LngFile GetFileForID(string id)
            {
            LngFile res = DefFile;
            if (id != null)
                if (!LngFiles.TryGetValue(id.ToUpperInvariant(), out res))
                    res = DefFile;
            return res;
            }







        private static string currentLanguage;
        /// <summary>
        /// Stored in uppercase. Setting the same language again, in any letter case, does not raise
        /// LanguageChanged.
        /// </summary>
        public static string CurrentLanguage
        {
            get { return currentLanguage; }
            set {
                string newValue = value.ToUpperInvariant(); 
                if (currentLanguage != newValue)
                    {
                    currentLanguage = newValue;
                    SetCurrentFile();
                    OnLanguageChanged();
                    }
                }
        }

        public static List<string> GetLanguages()
            {
            List<string> res = new List<string>();
            foreach (LngFile file in LngFiles.Values)
                {
                res.Add(file.ID);
                }
            return res;
            }


        public static string GetString(string sectionName, string varName, string defValue)
            {
            return CurrentFile.GetString(sectionName, varName, defValue);
            }


        public static int GetInt(string sectionName, string varName, int defValue)
            {
            return CurrentFile.GetInt(sectionName, varName, defValue);
            }


        /// <summary>
        /// Reads from a given language without changing the current one.
        /// </summary>
        public static string GetString(string langID, string sectionName, string varName, string defValue)
            {
            return GetFileForID(langID).GetString(sectionName, varName, defValue);
            }


        public static int GetInt(string langID, string sectionName, string varName, int defValue)
            {
            return GetFileForID(langID).GetInt(sectionName, varName, defValue);
            }

        private static void SetCurrentFile()
        {
            //Set here the current LngFile object.
            currentFile = GetFileForID(currentLanguage);
            }


        public static event EventHandler LanguageChanged;
        /// <summary>
        /// Raised with a null sender, so handlers cannot tell which call caused it.
        /// </summary>
        private static void OnLanguageChanged()
            {
            EventHandler listener = LanguageChanged;
            if (listener != null)
                listener(null, new EventArgs());
            }
        /// <summary>
        /// Call this when in exist lng-file something changed - hand-made editing of file content.
        /// </summary>
        public static void UpdateLanguageInfo()
            {
            OnLanguageChanged();
            }


    }
}

/*
 * Keeps the list of settings profiles backed by .profile files in a profiles subfolder of the
 * application directory. Each load puts the built-in default entry first, then the last-used entry
 * when last.profile exists, then every other profile file. Names match case-insensitively and the
 * first match in list order wins. Save, remove and rename change both the files and the in-memory
 * list, and profiles are stored as the XML text of TextProcessParams.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Ralrilor.Digest
{
    /// <summary> Class for loading and saving profiles of settings</summary>
    public class TemplatesManager
    {
        /// <summary>
        /// Profiles folder under the application directory, set only in the constructor; Refresh
        /// rereads the same folder.
        /// </summary>
        string _folder;

        public string Folder
        {
            get { return _folder; }
        }
        
        string _folderName = "profiles";

        /// <summary> List of profiles</summary>
        public readonly List<Template> Templates = new List<Template>();

        /// <summary> Create profile manager and load profiles from directory </summary>
        /// <param name="directoryApplication"> Current application directory</param>
        public TemplatesManager(string directoryApplication)
        {            
            _folder = Path.Combine(directoryApplication, _folderName);

            // A creation failure is ignored, so if the folder is still missing, Directory.GetFiles
            // in LoadTemplates throws out of the constructor.
            TryCreateDir(Folder);
            LoadTemplates(Folder);            
        }

        /// <summary>Create directory if not exist</summary>
        /// <param name="dir"></param>
        private static void TryCreateDir(string dir)
        {
            if (!Directory.Exists(dir))
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch //when it cant be created
                {
                }
        }
       
        /// <summary>Load profile list from directory</summary>
        /// <param name="dir"></param>
        private void LoadTemplates(string dir)
        {
            // Rebuilds the list from scratch, so entries added by SaveSettingsAsTemplate are
            // replaced by what is on disk.
            Templates.Clear(); 
            Templates.Add(new DefaultTemplate());

            if (File.Exists(LastUsedTemplate.GetLastFilePath(dir)))
            {
                Templates.Add(new LastUsedTemplate(Folder));
            }
                
            // The pattern also returns last.profile, which the check below leaves out because the
            // last-used entry already stands for it.
            string[] templates = Directory.GetFiles(dir, "*" + Template.Extention);
            foreach (string template in templates)
            {
                string fileName = Path.GetFileNameWithoutExtension(template);

                //Check to reserve "last" name. Do not add it
                if (!Template.EqualsFileNames(fileName, LastUsedTemplate.Name))
                    Templates.Add(new Template(Folder, fileName));
            }
        }

        /// <summary> Load profile as settings </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public TextProcessParams LoadTemplate(string name)
        {
            // An unknown name throws; the default entry yields fresh TextProcessParams without
            // touching disk.
            Template template = GetTemplate(name);
            if (template == null)
                throw new Exception("Template with name " + name + "is does not exist");

            if (template is DefaultTemplate)
                 return new TextProcessParams();

            return template.Load();

        }

        /// <summary>Get template by name</summary>
        public Template GetTemplate(string name)
        {
            // Case-insensitive and first match wins: a file default.profile is listed, but
            // GetTemplate("default") returns the built-in entry ahead of it.
            foreach (Template template in Templates)
                if (Template.EqualsFileNames(template.FileNameWithoutExtention, name))
                    return template;

            return null;
        }

        /// <summary>Save settings as template</summary>
        /// <param name="name"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        public bool SaveSettingsAsTemplate(string name, TextProcessParams settings)
        {
            // Overwrites an existing profile of that name or creates a new entry, and any failure
            // returns false. Saving under "default" finds the built-in entry, whose folder is
            // null, so building its path throws and the result is false.
            try
            {
                Template template = GetTemplate(name);
                if (template == null)
                {
                    template = new Template(Folder, name);
                    Templates.Add(template);
                }
                template.Save(settings);
                return true;
            }
            catch
            {                
                return false;
                
            }

        }

        /// <summary>Remove template by name </summary>        
        public bool RemoveTemplate(string name)
        {
            // Unknown names return false. File.Delete does not throw for a missing file, so an
            // entry without a file is still removed. For the built-in default entry the null
            // folder makes Path throw, and false is returned.
            Template template = GetTemplate(name);
            if (template != null)
            {
                try
                {
                    File.Delete(template.Path);
                }
                catch (Exception)
                {
                    return false;
                }
                Templates.Remove(template);
                return true;
            }
            return false;
        }     
     
        /// <summary>Check profile with this name</summary>
        public bool ContainName(string name)
        {
            return GetTemplate(name) != null;
        }

        /// <summary>Refresh list after defining profiles folder</summary>
        public void Refresh()
        {
            LoadTemplates(_folder);
        }
        /// <summary>Translate names</summary>
        public void Translate()
        {
        }

        /// <summary>Check reserved name for profile</summary>        
        public static bool IsReservedProfileName(string name)
        {
            // The comparison ignores case, so "Last" and "DEFAULT" are reserved too.
            return Template.EqualsFileNames(name, LastUsedTemplate.Name) || Template.EqualsFileNames(name, DefaultTemplate.DefaultFileName);
        }

        /// <summary> Rename template </summary>
        /// <param name="oldName"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public bool RenameProfile(string oldName, string newName)
        {
            // Settings are loaded before any file is deleted, so they survive removal of the old
            // file, and a file already named newName is overwritten and its entry dropped.
            // Exceptions from load, delete or save are not caught and reach the caller. The list
            // entry keeps its place and only its name changes, which also moves its Path.
            Template profileTemplate = GetTemplate(oldName);
            if (profileTemplate == null)
                return false;

            Template newProfile = new Template(Folder, newName);
            TextProcessParams profileSettings = profileTemplate.Load();
            
            if (File.Exists(newProfile.Path))
                File.Delete(newProfile.Path);
            if (File.Exists(profileTemplate.Path))
                File.Delete(profileTemplate.Path);

            newProfile.Save(profileSettings);

            Template overwritten = GetTemplate(newName);
            if (overwritten != profileTemplate)
                Templates.Remove(overwritten);
            profileTemplate.FileNameWithoutExtention = newName;

            return true;
        }

        /// <summary>Template for profiles</summary>
        public class Template
        {
            /// <summary>
            /// Appended to the name to form the file name, and used as the suffix of the search
            /// pattern.
            /// </summary>
            public const string Extention = ".profile";

            protected string _FileNameWithoutExtention;
            protected string _folder;

            /// <summary>Name without extention</summary>
            public string FileNameWithoutExtention
            {
                set { _FileNameWithoutExtention = value; }
                get { return _FileNameWithoutExtention; }
            }

            /// <summary>Path to profile</summary>
            public string Path
            {
                // Computed on every read from the folder and current name, so renaming an entry
                // changes the file it points at.
                get { return GetFilePath(_folder); }
            }

            /// <summary>Text representation</summary>
            public override string ToString()
            {
                return FileNameWithoutExtention;
            }

            /// <summary>Create empty template</summary>
            public Template()
            {
            }

            /// <summary>Create template with profile settings</summary>
            /// <param name="folder">Profiles folder</param>
            /// <param name="filename">Profile name</param>
            public Template(string folder, string filename)
            {
                _FileNameWithoutExtention = filename;
                _folder = folder;
            }

            /// <summary>Check two names</summary>            
            public static bool EqualsFileNames(string name1, string name2)
            {
                // String.Compare with ignoreCase true, using current-culture rules.
                return String.Compare(name1, name2, true) == 0;
            }

            private string GetFilePath(string directory)
            {
                return System.IO.Path.Combine(directory, _FileNameWithoutExtention + Extention);
            }

            /// <summary>Load template</summary>                        
            public virtual TextProcessParams Load()
            {
                // Reads the whole file and hands the text to TextProcessParams; a missing file
                // throws.
                using (StreamReader reader = new StreamReader(Path))
                {
                    return new TextProcessParams(reader.ReadToEnd());
                }
            }

            /// <summary>Save as file at folder</summary>                        
            public void Save(TextProcessParams settings)
            {
                // StreamWriter creates or truncates the file, so saving replaces the whole
                // profile.
                using (StreamWriter writer = new StreamWriter(Path))
                {
                    writer.Write(settings.ToXmlString());
                }
            }

        }

        /// <summary>Last profile</summary>
        public class LastUsedTemplate : Template
        {
            public const string Name = "last";

            /// <summary>
            /// Named with Name, so its file is last.profile in the given folder; Load is inherited.
            /// </summary>
            public LastUsedTemplate(string folder)
            {
                _FileNameWithoutExtention = Name;
                _folder = folder;
            }

            /// <summary>
            /// Shown with a translated label instead of the file name.
            /// </summary>
            public override string ToString()
            {
                return UserMessages.LastUsed;
            }

            public static string GetLastFilePath(string dir)
            {
                return System.IO.Path.Combine(dir, FileName);
            }

            public static string FileName
            {
                get
                {
                    return Name + Extention;
                }
            }
        }

        /// <summary>Profile "Default"</summary>
        public class DefaultTemplate : Template
        {
            public const string DefaultFileName = "default";

            /// <summary>
            /// Has no folder; Load is overridden so no file is read.
            /// </summary>
            public DefaultTemplate()
            {
                _FileNameWithoutExtention = DefaultFileName;
            }

            public override string ToString()
            {
                return UserMessages.Default;
            }

            public override TextProcessParams Load()
            {
                return new TextProcessParams();
            }
        }

        /// <summary>Template with user current settings</summary>
        public class CurrentSettingsTemplate : TemplatesManager.Template
        {
            private TextProcessParams _settings;
                        
            public TextProcessParams Settings
            {
                get { return _settings; }
                set { _settings = value; }
            }
            /// <summary>Create template for settings</summary>
            public CurrentSettingsTemplate(TextProcessParams settings)
            {
                _settings = settings;
            }
            public override string ToString()
            {
                return UserMessages.CurrentSettings;
            }
            /// <summary>
            /// No name or folder; hands back the stored settings object itself, so changes made to
            /// it show through.
            /// </summary>
            public override TextProcessParams Load()
            {
                return _settings;
            }
        }


    }

}

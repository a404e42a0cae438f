/*
 * Stores named TextProcessParams as XML files with the .profile extension in a "profiles"
 * subfolder of the given directory. It mirrors them in a dictionary keyed by lower-case name. The
 * two reserved profiles, Default and Last, are static and shared by every instance, and loading
 * writes their Path. Default is always in the dictionary, while Last appears only when its file
 * exists. Load, save, remove and rename all look up names case-insensitively by lower-casing them.
 * Save, remove and rename also touch the file on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ralrilor.Digest.ParamsSerialization;

namespace Ralrilor.Digest
{
    public class ProfileManager
    {
        /// <summary>
        /// Used both to scan the folder and to build new file names.
        /// </summary>
        public const string Extention = ".profile";

        /// <summary>
        /// Shared static instances, so LoadProfiles in one manager changes their Path for all
        /// managers.
        /// </summary>
        public static readonly Profile Default = new Profile("default", "Default", true);
        public static readonly Profile Last = new Profile("last", "Last used", true);

        private string _folder;
        public string Folder
        {
            get { return _folder; }
        }

        private string _folderName = "profiles";
        /// <summary>
        /// Keys are always lower-case names, and every lookup lower-cases its argument first.
        /// </summary>
        private Dictionary<string, Profile> _profiles = new Dictionary<string, Profile>();

        public ProfileManager(string directoryApplication)
        {
            // Sets the reserved display names from UserMessages before any profile is loaded.
            Translate();

            _folder = Path.Combine(directoryApplication, _folderName);
            if (!Directory.Exists(Folder))
            {
                // A creation failure is swallowed here. LoadProfiles tries again, and an exception
                // thrown there propagates out of the constructor.
                try
                {
                    Directory.CreateDirectory(Folder);
                }
                catch
                {
                }
            }
            LoadProfiles(_folder);
        }

        /// <summary>
        /// Rebuilds the dictionary from the files in the folder and discards any earlier in-memory
        /// entries.
        /// </summary>
        private void LoadProfiles(string dir)
        {
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            _profiles = new Dictionary<string, Profile>();
            string[] fileNames = Directory.GetFiles(dir, "*" + Extention);

            Dictionary<string, string> pathsByName = new Dictionary<string, string>();
            foreach (string fileName in fileNames)
            {
                // Add throws on a duplicate key, for example two files whose names differ only in
                // case.
                pathsByName.Add(Path.GetFileNameWithoutExtension(fileName).ToLower(), fileName);
            }

            // Matches "default.profile", since file names were lower-cased above.
            if (pathsByName.ContainsKey(Default.Name))
            {
                Default.Path = pathsByName[Default.Name];
                _profiles.Add(Default.Name, Default);
            }
            else
            {
                // Default is added even without a file, and its Path is left as it was.
                _profiles.Add(Default.Name, Default);
            }

            if (pathsByName.ContainsKey(Last.Name))
            {
                Last.Path = pathsByName[Last.Name];
                _profiles.Add(Last.Name, Last);
            }

            // Every other file becomes a non-system profile whose name and view are the lower-case
            // file name. The reserved names are skipped because they are already present.
            foreach (string fileName in fileNames)
            {
                string name = Path.GetFileNameWithoutExtension(fileName).ToLower();
                if (!_profiles.ContainsKey(name.ToLower()))
                {
                    Profile prof = new Profile(name, name, fileName, false);
                    _profiles.Add(name.ToLower(), prof);
                }
            }
        }

        /// <summary>
        /// An unknown name throws, and a read or parse failure returns null. A profile with no path
        /// yields fresh default TextProcessParams only for Default, and null otherwise.
        /// </summary>
        public TextProcessParams LoadProfile(string name)
        {
            if (!_profiles.ContainsKey(name.ToLower()))
            {
                throw new Exception("Profile with name " + name + "is does not exist");
            }
            Profile prof = _profiles[name.ToLower()];

            if (prof.Path != null)
            {
                try
                {
                    using (StreamReader reader = new StreamReader(prof.Path))
                    {
                        return new TextProcessParams(reader.ReadToEnd());
                    }
                }
                catch (Exception)
                {
                    //произошла ошибка при десерализации профайла
                    return null;
                }
            }
            else
            {
                if (String.Compare(name,Default.Name,true) == 0)
                {
                    return new TextProcessParams();
                }
            }
            return null;
        }

        /// <summary>
        /// Writes to Folder/name.profile and overwrites any existing file. A new entry keeps the
        /// name's original case but is keyed in lower case. The entry is added before the write, so
        /// it stays if the write fails. Any exception returns false.
        /// </summary>
        public bool SaveSettingsAsProfile(string name, TextProcessParams settings)
        {
            try
            {
                string profilePath = Path.Combine(Folder, name + Extention);
                Profile prof;
                if (!_profiles.ContainsKey(name.ToLower()))
                {
                    prof = new Profile(name, name, profilePath, false);
                    _profiles.Add(name.ToLower(), prof);
                }
                StreamWriter sw = new StreamWriter(profilePath);
                sw.Write(settings.ToXmlString());
                sw.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the name case-insensitively with both reserved names.
        /// </summary>
        public static bool ReservedProfile(string name)
        {
            return String.Compare(Default.Name, name, true) == 0 || String.Compare(Last.Name, name, true) == 0;
        }

        /// <summary>
        /// The entry is removed only after its file is deleted. A failed delete returns false and
        /// keeps the entry, as does a profile with a null Path, since File.Delete rejects null.
        /// </summary>
        public bool RemoveProfile(string name)
        {
            if (_profiles.ContainsKey(name.ToLower()))
            {
                try
                {
                    File.Delete(_profiles[name.ToLower()].Path);
                }
                catch (Exception)
                {
                    return false;
                }
                _profiles.Remove(name.ToLower());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the file to newName.profile in the same folder and builds a new dictionary. In it
        /// the old entry is replaced by a non-system profile keyed by the lower-case new name. If
        /// any step throws, false is returned and the old dictionary stays in place.
        /// </summary>
        public bool RenameProfile(string oldName, string newName)
        {
            if (_profiles.ContainsKey(oldName.ToLower()))
            {
                //создаем новый профиль
                Dictionary<string, Profile> newDictionary = new Dictionary<string, Profile>();
                foreach (string key in _profiles.Keys)
                {
                    if (String.Compare(oldName, key, true) == 0)
                    {
                        try
                        {
                            Profile oldProfile = _profiles[key];
                            string folder = Path.GetDirectoryName(oldProfile.Path);
                            string newPath = Path.Combine(folder, newName + Extention);
                            File.Move(oldProfile.Path, newPath);
                            Profile newProfile = new Profile(newName, newName, newPath, false);
                            newDictionary.Add(newName.ToLower(), newProfile);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    else
                    {
                        newDictionary.Add(key, _profiles[key]);
                    }
                }
                // The dictionary is swapped only after the loop, so Keys is never changed while it
                // is being enumerated.
                _profiles = newDictionary;
                return true;
            }
            return false;
        }

        public bool ContainName(string name)
        {
            return _profiles.ContainsKey(name.ToLower());
        }

        /// <summary>
        /// Re-scans the folder, so entries without a file are dropped, except Default.
        /// </summary>
        public void Refresh()
        {
            LoadProfiles(_folder);
        }

        /// <summary>
        /// Writes the display names of the shared static profiles, which affects every instance.
        /// </summary>
        public void Translate()
        {
            Default.View = UserMessages.Default;
            Last.View = UserMessages.LastUsed;
        }

        public Profile GetProfileByName(string name)
        {
            if (ContainName(name))
            {
                return _profiles[name.ToLower()];
            }
            return null;
        }

        /// <summary>
        /// Returns the lower-case keys, not the display views.
        /// </summary>
        public Dictionary<string, Profile>.KeyCollection Profiles
        {
            get { return _profiles.Keys; }
        }

        public Dictionary<string, Profile>.ValueCollection ProfilesBody
        {
            get { return _profiles.Values; }
        }

        /// <summary>
        /// A Name used as the key, a View shown to the user, a Path to the file (null when there is
        /// none) and a flag marking reserved profiles.
        /// </summary>
        public class Profile
        {
            private string _name = "";
            private string _view = "";
            private string _path;
            /// <summary>
            /// Set only in the constructors.
            /// </summary>
            public readonly bool System;

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public string View
            {
                get { return _view; }
                set { _view = value; }
            }

            public string Path
            {
                get { return _path; }
                set { _path = value; }
            }

            public Profile(bool system)
            {
                System = system;
            }

            public Profile(string name, string view, bool system)
            {
                this.System = system;
                _name = name;
                _view = view;
            }

            public Profile(string name, string view, string path, bool system)
            {
                this.System = system;
                _name = name;
                _view = view;
                _path = path;
            }
        }
    }
}

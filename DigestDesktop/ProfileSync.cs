/*
 * Tracks which saved profile the view currently matches. SetProfile loads a profile through
 * ProfileManager, applies it through SettingsSyncManager, and raises ProfileChanged with its name,
 * or with null if either step throws. After that, any SettingsChanged from the manager clears the
 * name and raises ProfileChanged with null, since the view no longer matches a saved profile.
 */
using System;

namespace Ralrilor.Digest
{
    public class ProfileSync
    {
        private ProfileManager _profileManager;
        private SettingsSyncManager _settingsManager;
        private string _currentProfile;
        public event ProfileEventHandler ProfileChanged;
        protected virtual void OnProfileChanged(ProfileEventArgs args)
        {
            if (ProfileChanged != null)
            {
                ProfileChanged(this, args);
            }
        }

        public delegate void ProfileEventHandler(object sender, ProfileEventArgs args);

        public class ProfileEventArgs : EventArgs
        {
            public readonly string Name;

            public ProfileEventArgs(string name)
            {
                Name = name;
            }
        }
        
        public string CurrentProfile
        {
            get { return _currentProfile; }
        }
        public ProfileSync(ProfileManager profileManager, SettingsSyncManager settingsManager)
        {
            _profileManager = profileManager;
            _settingsManager = settingsManager;
        }

        public void SetProfile(string name)
        {
            // Detached while the profile is applied so the view updates don't clear the name just
            // set. Removing first also keeps the handler from being attached twice across repeated
            // calls.
            _settingsManager.SettingsChanged -= new EventHandler(_settingsManager_SettingsChanged);

            TextProcessParams settings = null;
            try
            {
                settings = _profileManager.LoadProfile(name);
                _settingsManager.SetTextSettingsToView(settings);
                _currentProfile = name;
            }
            catch
            {
                // Any exception from loading or applying leaves no current profile, and the
                // listeners are told null.
                _currentProfile = null;
            }

            OnProfileChanged(new ProfileEventArgs(_currentProfile));

            _settingsManager.SettingsChanged += new EventHandler(_settingsManager_SettingsChanged);
        }

        private void _settingsManager_SettingsChanged(object sender, EventArgs e)
        {
            // Any edit after a profile was applied makes the view a custom setting with no profile
            // name.
            _currentProfile = null;
            OnProfileChanged(new ProfileEventArgs(null));
        }
    }
}

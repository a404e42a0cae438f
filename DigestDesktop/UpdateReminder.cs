/*
 * Checks a remote text file for a newer program version and, if one is found, offers to open its
 * download page. The file's first entry is parsed as a version and compared with the entry
 * assembly's version; the second entry is the URL. Two timestamps in update.info limit automatic
 * checks to times when the last success is more than DaysBeforeCheck days away and the last
 * attempt more than a day away. ManualCheckForUpdates runs a check at once and reports the outcome
 * in message boxes.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Ralrilor.Digest
{
    public static class UpdateReminder
    {
        public static string UrlToCheck = "https://updates.product.example/dd2008.txt";
        public static int DaysBeforeCheck = 14;
        public static string PathToDataFile = IOSync.DesktopDataDirPath;
        /// <summary>
        /// The largest reply accepted is 8192 bytes, and a reply that declares a greater length is
        /// refused.
        /// </summary>
        private const int MaxFileSize = 8 * 1024;

        //*********************************************************
        // Internal
        //*********************************************************
        internal class UpdateInfo
        {
            /// <summary>
            /// DateTime(0) stands for never checked, so the first AutoCheckForUpdates sees a gap of
            /// many days and runs a check.
            /// </summary>
            public DateTime LastSuccesfullUpdate = new DateTime(0);
            public DateTime LastUnsuccessfullUpdate = new DateTime(0);

            /// <summary>
            /// Writes the two timestamps as Int64 ticks, success first. IO errors are ignored, so
            /// callers never see a failed save.
            /// </summary>
            public void SaveToFile(string filename)
            {
                try
                {
                    using (FileStream fs = new FileStream(filename, FileMode.Create))
                    {
                        BinaryWriter fw = new BinaryWriter(fs);
                        fw.Write(this.LastSuccesfullUpdate.Ticks);
                        fw.Write(this.LastUnsuccessfullUpdate.Ticks);
                    }
                }
                catch (IOException)
                { }
            }

            public UpdateInfo() 
            {}

            /// <summary>
            /// Reads the layout that SaveToFile writes. A missing or short file raises an
            /// IOException (FileNotFoundException and EndOfStreamException derive from it), which
            /// is ignored, leaving any unread field at DateTime(0).
            /// </summary>
            public UpdateInfo(string filename)
            {
                try
                {
                    using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        BinaryReader fr = new BinaryReader(fs);
                        LastSuccesfullUpdate = new DateTime(fr.ReadInt64());
                        LastUnsuccessfullUpdate = new DateTime(fr.ReadInt64());
                    }
                }
                catch (IOException)
                { }
            }
        }
        //*********************************************************

        private static string GetUpdateInfoFilename()
        {
            return Path.Combine(PathToDataFile, "update.info");
        }

        /// <summary>
        /// A success also counts as the latest attempt, so both stamps are set to now.
        /// </summary>
        private static void SetCurrentSuccessfullCheckDate()
        {
            string updateInfoFilename = GetUpdateInfoFilename();
            UpdateInfo inf = new UpdateInfo(updateInfoFilename);
            inf.LastSuccesfullUpdate = inf.LastUnsuccessfullUpdate = DateTime.Now;
            inf.SaveToFile(updateInfoFilename);
        }

        /// <summary>
        /// Loading the file first keeps the stored success time while only the attempt time
        /// changes.
        /// </summary>
        private static void SetCurrentUnsuccessfullCheckDate()
        {
            string updateInfoFilename = GetUpdateInfoFilename();
            UpdateInfo inf = new UpdateInfo(updateInfoFilename);
            inf.LastUnsuccessfullUpdate = DateTime.Now;
            inf.SaveToFile(updateInfoFilename);
        }

        /// <summary>
        /// Sets file to the reply decoded as UTF-8. Any WebException leaves file empty and sets
        /// errorMessage, including the one raised for a declared length above MaxFileSize. The
        /// request times out after 5 seconds.
        /// </summary>
        private static void GetFile(out string file, out string errorMessage)
        {
            file = "";
            errorMessage = null;
            try
            {
                WebRequest request = WebRequest.Create(UrlToCheck);
                request.Timeout = 5 * 1000;
                System.Text.Encoding encode = new System.Text.UTF8Encoding();
                WebResponse response = request.GetResponse();
                if (response.ContentLength > MaxFileSize)
                {
                    response.Close();
                    throw new WebException(UserMessages.ErrorTooLong);
                }
                // A chunked reply gives no length (-1): up to MaxFileSize of it is read.
                byte[] data = new byte[response.ContentLength < 0 ? MaxFileSize : response.ContentLength];
                Stream resultStream = response.GetResponseStream();
                int len = 0;
                // Read may return fewer bytes than requested, so the loop runs until the buffer is
                // full or the stream ends. Only the len bytes actually read are decoded.
                while (len < data.Length)
                {
                    int read = resultStream.Read(data, len, data.Length - len);
                    if (read <= 0)
                        break;
                    len += read;
                }
                file = encode.GetString(data, 0, len);
                response.Close();
            }
            catch (WebException e)
            {
                errorMessage = UserMessages.ErrorAtChecking + "\r\n" + e.Message;
            }
        }

        /// <summary>
        /// Only absolute http or https URLs pass, so RunExplorerWithUrl never starts the shell on a
        /// file path or any other scheme.
        /// </summary>
        private static bool IsWebUrl(string url)
        {
            Uri uri;
            return Uri.TryCreate(url, UriKind.Absolute, out uri) &&
                   (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        public static void RunExplorerWithUrl(string url)
        {
            if (!IsWebUrl(url))
                return;
            // The URL replaces {0} in the message on its own line. The page opens only on OK, and
            // any failure to start it is ignored.
            if (MessageBox.Show(UserMessages.MessageHasNewerVersion.Replace("{0}", "\r\n" + url + "\r\n"), UserMessages.MessageUpdateServiceCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                try
                {
                    System.Diagnostics.Process.Start(url);
                }
                catch
                { }
            }
        }

        public static void AutoCheckForUpdates()
        {
            UpdateInfo inf = new UpdateInfo(GetUpdateInfoFilename());
            // Math.Abs makes a stored time in the future count as far away too. With
            // DaysBeforeCheck at 14, a success 15 days ago and a failed attempt 2 days ago trigger
            // a check, but an attempt 12 hours ago does not.
            if (Math.Abs((inf.LastSuccesfullUpdate - DateTime.Now).TotalDays) > UpdateReminder.DaysBeforeCheck)
            {
                if (Math.Abs((inf.LastUnsuccessfullUpdate - DateTime.Now).TotalDays) > 1)
                {
                    string url, errorStr = null;
                    if (ManualCheckForUpdates(out url, out errorStr))
                    {
                        RunExplorerWithUrl(url);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true, after recording a success, only when the remote version is newer and the
        /// URL is http or https. An equal or older version is recorded as an unsuccessful attempt
        /// and returns false with no error message. A download failure records an attempt and
        /// returns its error text. A reply that cannot be parsed returns the syntax error without
        /// recording anything.
        /// </summary>
        private static bool ManualCheckForUpdates(out string url, out string errorMessage)
        {
            url = "";
            string file;

            GetFile(out file, out errorMessage);
            if (errorMessage != null)
            {
                SetCurrentUnsuccessfullCheckDate();
                return false;
            }

            Evmenex.Text.Strings strings = new Evmenex.Text.Strings();
            strings.Text = file;
            try
            {
                Version currentVersion = Assembly.GetEntryAssembly().GetName().Version;
                Version newestVersion = new Version(strings[0]);
                url = strings[1];
                if (currentVersion < newestVersion)
                {
                    if (!IsWebUrl(url))
                        throw new FormatException();
                    SetCurrentSuccessfullCheckDate();
                    return true;
                }
                else
                {
                    SetCurrentUnsuccessfullCheckDate();
                    return false;
                }
            }
            catch (Exception)
            {
                errorMessage = UserMessages.ErrorInSyntax;
                return false;
            }
        }

        /// <summary>
        /// Runs a check regardless of the saved timestamps. It offers the download when a newer
        /// version exists, shows the error text when there is one, and otherwise reports that the
        /// program is the latest version.
        /// </summary>
        public static void ManualCheckForUpdates()
        {
            string url, errorMessage;
            if (ManualCheckForUpdates(out url, out errorMessage))
            {
                RunExplorerWithUrl(url);
            }
            else
                if (errorMessage != null)
                {
                    MessageBox.Show(errorMessage, UserMessages.MessageUpdateServiceCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(UserMessages.MessageLastVersion, UserMessages.MessageUpdateServiceCaption);
                }
        }

    }
}

namespace Ralrilor.Digest
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// The command line file extractor.
    /// </summary>
    internal class CommandLineFileExtractor
    {
        #region Constants and Fields

        /// <summary>
        /// The prop param.
        /// </summary>
        private const string propParam = "-prop";

        /// <summary>
        /// The files param.
        /// </summary>
        private const string filesParam = "-files";

        /// <summary>
        /// The list param.
        /// </summary>
        private const string listParam = "-list";

        /// <summary>
        /// The net remoting param.
        /// </summary>
        private const string remoteParam = "-remote";

        #endregion

        #region Public Methods

        /// <summary>
        /// The is net remoting.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// The is net remoting.
        /// </returns>
        public static bool IsNetRemoting(string[] args)
        {
            int start = PropExistInCommandLine(args, remoteParam);
            if (start != -1 && start + 1 < args.Length)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The get remote channel name.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// The get remote channel name.
        /// </returns>
        public static string GetRemoteChannelName(string[] args)
        {
            int start = PropExistInCommandLine(args, remoteParam);
            return args[start + 1];
        }

        /// <summary>
        /// The get file from digest command line.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// The get file from digest command line.
        /// </returns>
        public static IEnumerable<string> GetFileFromDigestCommandLine(string[] args)
        {
            IEnumerable<string> files = null;
            if (PropExistInCommandLine(args, filesParam) != -1)
            {
                int start = PropExistInCommandLine(args, filesParam) + 1;
                if (start < args.Length)
                {
                    files = CutFilesFromCommandLine(args, start);
                }
            }

            if (PropExistInCommandLine(args, listParam) != -1)
            {
                int start = PropExistInCommandLine(args, listParam) + 1;
                if (start < args.Length)
                {
                    files = GetFilesFromList(args[start]);
                }
            }

            return files;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The prop exist in command line.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <param name="prop">
        /// The prop.
        /// </param>
        /// <returns>
        /// The prop exist in command line.
        /// </returns>
        private static int PropExistInCommandLine(string[] args, string prop)
        {
            prop = prop.ToLower();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i].ToLower() == prop)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// The cut files from command line.
        /// </summary>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <param name="startNumber">
        /// The start number.
        /// </param>
        /// <returns>
        /// The cut files from command line.
        /// </returns>
        private static List<string> CutFilesFromCommandLine(string[] args, int startNumber)
        {
            var files = new List<string>();
            for (int i = startNumber; i < args.Length; i++)
            {
                files.Add(args[i]);
            }

            return files;
        }

        /// <summary>
        /// The get files from list.
        /// </summary>
        /// <param name="listFilename">
        /// The list filename.
        /// </param>
        /// <returns>
        /// The get files from list.
        /// </returns>
        private static List<string> GetFilesFromList(string listFilename)
        {
            var files = new List<string>();
            try
            {
                using (var sr = new StreamReader(listFilename))
                {
                    while (sr.Peek() >= 0)
                    {
                        files.Add(sr.ReadLine());
                    }

                    sr.Close();
                }

                File.Delete(listFilename);
            }
            catch (Exception)
            {
            }

            return files;
        }

        #endregion
    }
}

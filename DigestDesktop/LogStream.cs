/*
 * Writes diagnostic messages to a Windows event log and, depending on the detail level, to a text
 * file and to per-message binary dump files under a Log folder in the services directory.
 * AddString is the main entry point. The received and sent variants also write a binary file and
 * record its path in the text log. The folders and the writer are created lazily on the first file
 * write, guarded by syncRoot. If the writer cannot be opened, Enable is turned off, which silences
 * all later logging.
 */
using System;
using System.IO;
using System.Diagnostics;


namespace Ralrilor.Digest
{
    /// <summary>
    /// ERROR and WARNING are aliases that share the values of Error and Warning, so either spelling
    /// takes the same path through AddString.
    /// </summary>
    public enum MessageCategory
    {
        Action,
        Error,
        Exception,
        Warning,
        ERROR = Error,
        WARNING = Warning
    }

    /// <summary>
    /// IncompleteLevel writes only to the event log, MediumLevel adds the text log, and FullLevel
    /// also dumps binary payloads to files.
    /// </summary>
    public enum LogDetailization
    {
        IncompleteLevel,
        MediumLevel,
        FullLevel
    }

    public static class LogStream
    {
        /// <summary>
        /// Replaced or cleared through SetEventLog; when it is null, event log writes are skipped.
        /// </summary>
        private static EventLog eventLog = new EventLog();

        public static readonly String ServicesAppDir = BaseSerializator.LanroRaServicesAppDir;
        public static readonly String DirectoryLog = @"Log";
        public static readonly String FileNameLog = @"log.txt";
        public static readonly String RecievedDataDirectory = @"RecievedData";
        public static readonly String SendDataDirectory = @"SendData";
        public static LogDetailization LogDetailization = LogDetailization.IncompleteLevel;
        public static bool Enable = true;

        private static StreamWriter logWriter;
        private static String recievedDir;
        private static String sendDir;
        /// <summary>
        /// Set after the first attempt even when the writer could not be opened, so setup is not
        /// retried after that. An exception from directory creation leaves it false, so the next
        /// call tries again.
        /// </summary>
        private static bool createdLog = false;
        private static readonly object syncRoot = new object();

        private static void CreateNeedFolders()
        {
            lock (syncRoot)
            if (!createdLog)
            {
                String path = Path.Combine(ServicesAppDir, DirectoryLog);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                recievedDir = Path.Combine(path, RecievedDataDirectory);
                if (!Directory.Exists(recievedDir))
                {
                    Directory.CreateDirectory(recievedDir);
                }
                sendDir = Path.Combine(path, SendDataDirectory);
                if (!Directory.Exists(sendDir))
                {
                    Directory.CreateDirectory(sendDir);
                }
                String fileName = Path.Combine(path, FileNameLog);
                try
                {
                    // StreamWriter on a path overwrites any existing log.txt, so each run starts a
                    // fresh text log.
                    logWriter = new StreamWriter(fileName);
                }
                catch
                {
                    Enable = false;
                }
                createdLog = true;
            }
        }

        public static void SetEventLog(EventLog eLog)
        {
            lock (syncRoot)
            {
                eventLog = eLog;
                if (eventLog != null)
                {
                    // Lets the log drop its oldest entries when it is full instead of refusing new
                    // ones.
                    eventLog.ModifyOverflowPolicy(OverflowAction.OverwriteAsNeeded, 0);
                }
            }
        }

        public static void AddString(MessageCategory category, String st)
        {
            // Null or empty messages are ignored before any sink is touched.
            if (st == null || st == "")
            {
                return;
            }
            if (Enable)
            {
                // Event log writes happen at every detail level, but only for the Error and
                // Exception categories.
                if (CanBeWrittenInEventLog(category))
                {
                    AddStringToEventLog(st);
                }
                if (LogDetailization > LogDetailization.IncompleteLevel)
                {
                    CreateNeedFolders();
                    // CreateNeedFolders turns Enable off when log.txt could not be opened, which
                    // leaves no writer to use.
                    if (!Enable)
                    {
                        return;
                    }
                    // Serializes writers so that the timestamp, message and blank separator line
                    // of one entry stay together.
                    lock (logWriter)
                    {
                        logWriter.WriteLine(DateTime.Now);
                        logWriter.WriteLine(st);
                        logWriter.WriteLine();
                        logWriter.Flush();
                    }
                }
            }
        }

        private static void AddStringToEventLog(String st)
        {
            if (eventLog != null)
            {
                lock (syncRoot)
                {
                    // Event log failures are swallowed, so writing there never throws into the
                    // caller.
                    try
                    {
                        eventLog.WriteEntry(st);
                    }
                    catch
                    { 
                    }
                }
            }
        }

        private static bool CanBeWrittenInEventLog(MessageCategory category)
        {
            if (category == MessageCategory.Exception ||
                category == MessageCategory.Error)
            {
                return true;
            }
            return false;
        }

        public static void AddStringAsRecieved(MessageCategory category, String st, byte[] data)
        {
            // Binary dumps are written only at FullLevel, and at that level AddString also writes
            // the text entry.
            if (LogDetailization > LogDetailization.MediumLevel)
            {
                if (Enable)
                    CreateNeedFolders();
                AddStringWithBinaryData(category, st, data, @"From client recieved data in file :", recievedDir);
            }
        }

        public static void AddStringAsSend(MessageCategory category, String st, byte[] data)
        {
            if (LogDetailization > LogDetailization.MediumLevel)
            {
                if (Enable)
                    CreateNeedFolders();
                AddStringWithBinaryData(category, st, data, @"By server sent data in file :", sendDir);
            }
        }

        private static void AddStringWithBinaryData(MessageCategory category, String st, byte[] data, String comment, String dirPath)
        {
            if (Enable)
            {
                CreateNeedFolders();
                if (!Enable)
                {
                    return;
                }
                AddString(category, st);
                String name;
                String filename;

                // A fresh GUID name gives every dump its own file, so concurrent calls never share
                // one.
                name = Guid.NewGuid().ToString() + ".tmp";
                filename = Path.Combine(dirPath, name);
                // The payload is written before its path is logged, so a path in the log refers to
                // a file that was already created.
                WriteData(filename, data);
                lock (logWriter)
                {
                    logWriter.WriteLine(comment);
                    logWriter.WriteLine(filename);
                    logWriter.WriteLine();
                    logWriter.WriteLine();
                    logWriter.Flush();
                }
            }
        }

        /// <summary>
        /// data must not be null, since its Length is read. FileMode.Create overwrites any file of
        /// the same name.
        /// </summary>
        private static void WriteData(String filename, byte[] data)
        {
            using (FileStream outStream = new FileStream(filename, FileMode.Create))
            {
                BinaryWriter writer = new BinaryWriter(outStream);
                writer.Write(data, 0, data.Length);
                writer.Close();
                outStream.Close();
            }
        }
    }
}

/*
 * Static helpers that read and write whole files, test whether a file can be opened exclusively,
 * and give the current Windows account full control of a file. CanRead is the probe that callers
 * poll before reading a file another process may still be writing, and ReadData and ReadStringData
 * then read the whole content at once. WriteDataToFileWithPermitions first lets
 * SetAllPermitionsToFile create or truncate the file and set its rule, then reopens it to write
 * the text.
 */
using System.IO;
using System.Security.Principal;
using System.Security.AccessControl;

namespace Ralrilor.Digest
{
    public static class FileUtilities
    {
        /// <summary>
        /// Can the file be opened exclusively (is it not locked)?
        /// </summary>
        public static bool CanRead(string filepath)
        {
            #pragma warning disable 168
            // A file that does not exist is reported as not readable, and no open is attempted.
            if (File.Exists(filepath))
            {
                try
                {
                    // Opening for ReadWrite with FileShare.None fails while any other handle is
                    // open on the file. The stream is disposed at once, so the probe holds no lock
                    // afterwards.
                    using (FileStream fs = new FileStream(filepath
                        , System.IO.FileMode.Open
                        , System.IO.FileAccess.ReadWrite
                        , System.IO.FileShare.None))
                    {
                    }
                }
                catch
                {
                    // Any exception, whether a sharing violation, denied access or a bad path,
                    // counts as not readable.
                    return false;
                }
                return true;
            }
            return false;
            #pragma warning restore 168
        }

        public static void WriteData(byte[] data, string filename)
        {
            // FileMode.Create truncates an existing file, so the file ends up holding exactly the
            // given bytes.
            using (FileStream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                BinaryWriter writer = new BinaryWriter(stream);
                writer.Write(data);
                writer.Flush();
                writer.Close();
                stream.Close();
            }
        }

        public static string ReadStringData(string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Open,
                                                FileAccess.Read, FileShare.None))
            {
                using (StreamReader reader = new StreamReader(stream))
                {
                    // StreamReader decodes as UTF-8 by default and switches encoding if it finds a
                    // byte order mark.
                    return reader.ReadToEnd();
                }
            }
        }

        public static byte[] ReadData(string filename)
        {
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                BinaryReader reader = new BinaryReader(stream);
                // The stream length, cast to int, sizes a single read of the whole file.
                byte[] data = reader.ReadBytes((int)stream.Length);
                reader.Close();
                return data;
            }
        }

        public static void WriteDataToFileWithPermitions(string filePath, string data)
        {
            // This call creates or truncates the file itself, so the write below starts from an
            // empty file that already has the new rule.
            SetAllPermitionsToFile(filePath);
            using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(data);
                }
            }
        }

        public static void SetAllPermitionsToFile(string file)
        {
            // FileMode.Create makes the file exist before its ACL is read, so a new path works as
            // well as an existing one.
            using (FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write, FileShare.Write))
            {
                FileSecurity fileSecurity = stream.GetAccessControl();
                // Full control goes to the account that writes the file, not to every user of the machine.
                SecurityIdentifier userSid = WindowsIdentity.GetCurrent().User;
                // The SID is translated to an NTAccount because the access rule below is built
                // from that account.
                NTAccount user = (NTAccount)userSid.Translate(typeof(NTAccount));

                FileSystemAccessRule userFileSystemAccessRule = new FileSystemAccessRule(user
                    , FileSystemRights.FullControl
                    , AccessControlType.Allow);
                // The rule is added to the ACL read from the file. File.SetAccessControl then
                // writes the changed descriptor back while the stream is still open.
                fileSecurity.AddAccessRule(userFileSystemAccessRule);
                File.SetAccessControl(file, fileSecurity);
            }

        }
    }
}

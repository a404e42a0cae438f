// Stand-in for Edanmo.OleStorage, a third-party VB.NET wrapper over COM structured storage (ole32 IStorage), not on
// NuGet: the members MsgExtractor calls, handing on to OpenMcdf 3.3.0. A missing stream raises a COMException, as
// from COM, which is what MsgExtractor catches.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using OpenMcdf;

namespace Edanmo.OleStorage
{
    /// <summary>A storage of a compound file; the file is read into memory, so it is not held open.</summary>
    public class Storage
    {
        private const int StgEFileNotFound = unchecked((int)0x80030002);

        private readonly RootStorage root;
        private readonly OpenMcdf.Storage storage;

        public Storage(string fileName)
        {
            storage = root = RootStorage.Open(new MemoryStream(File.ReadAllBytes(fileName)), StorageModeFlags.None);
        }

        private Storage(OpenMcdf.Storage storage)
        {
            this.storage = storage;
        }

        public static bool IsCompoundStorageFile(string fileName)
        {
            try
            {
                new Storage(fileName).Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IEnumerable<StatStg> Elements()
        {
            return storage.EnumerateEntries().Select(e => new StatStg(e.Name,
                e.Type == EntryType.Storage ? StatStg.ElementType.Storage : StatStg.ElementType.Stream)).ToList();
        }

        public Stream OpenStream(string name)
        {
            CfbStream stream;
            if (!storage.TryOpenStream(name, out stream))
            {
                throw new COMException("Stream not found: " + name, StgEFileNotFound);
            }
            return new Stream(stream);
        }

        public Storage OpenStorage(string name)
        {
            return new Storage(storage.OpenStorage(name));
        }

        /// <summary>
        /// Only a Storage opened from a file has a root to dispose. Close on a storage from
        /// OpenStorage does nothing, and it stays readable until its root is closed.
        /// </summary>
        public void Close()
        {
            if (root != null)
            {
                root.Dispose();
            }
        }
    }

    public class StatStg
    {
        public enum ElementType
        {
            Storage = 1,
            Stream = 2
        }

        internal StatStg(string name, ElementType type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; private set; }

        public ElementType Type { get; private set; }
    }

    public class Stream
    {
        private readonly CfbStream stream;

        internal Stream(CfbStream stream)
        {
            this.stream = stream;
        }

        public long Length
        {
            get { return stream.Length; }
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            int total = 0;
            int read;
            while (total < count && (read = stream.Read(buffer, offset + total, count - total)) > 0)
            {
                total += read;
            }
            return total;
        }
    }
}

// Stand-in for Edanmo.OleStorage, a third-party VB.NET wrapper over COM structured storage (ole32 IStorage), not on
// NuGet: the members MsgExtractor uses, handing on to OpenMcdf 3.3.0. Errors are COMExceptions with STG_E_* codes, as
// from COM.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using OpenMcdf;

namespace Edanmo.OleStorage
{
    /// <summary>A storage (folder) of a compound file; the root one is read into memory, so the file is not held open.</summary>
    public class Storage
    {
        internal const int StgEFileNotFound = unchecked((int)0x80030002);
        internal const int StgEInvalidHeader = unchecked((int)0x800300FB);

        private readonly RootStorage root;
        private readonly OpenMcdf.Storage storage;

        public Storage(string fileName)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(fileName);
            }
            catch (FileNotFoundException e)
            {
                throw new COMException(e.Message, StgEFileNotFound);
            }
            try
            {
                root = Open(data);
            }
            catch (Exception e)
            {
                throw new COMException("Not a valid compound file: " + e.Message, StgEInvalidHeader);
            }
            storage = root;
        }

        private Storage(OpenMcdf.Storage storage)
        {
            this.storage = storage;
        }

        public static bool IsCompoundStorageFile(string fileName)
        {
            try
            {
                using (Open(File.ReadAllBytes(fileName)))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The storages and streams right under this storage.</summary>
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
            OpenMcdf.Storage child;
            if (!storage.TryOpenStorage(name, out child))
            {
                throw new COMException("Storage not found: " + name, StgEFileNotFound);
            }
            return new Storage(child);
        }

        /// <summary>Closing the root storage releases the whole file; closing a sub-storage does nothing.</summary>
        public void Close()
        {
            if (root != null)
            {
                root.Dispose();
            }
        }

        private static RootStorage Open(byte[] data)
        {
            return RootStorage.Open(new MemoryStream(data, false), StorageModeFlags.None);
        }
    }

    /// <summary>Name and type of an element of a storage.</summary>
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

    /// <summary>A stream of a compound file, read-only.</summary>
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

        /// <summary>Reads up to count bytes (fewer only at the end of the stream); returns how many were read.</summary>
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

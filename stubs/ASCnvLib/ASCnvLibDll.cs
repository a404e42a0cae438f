// Stand-in for Evmenex.ASCnvLib, the maker's converter library (not public): the item, data, action and callback
// types of its container walk (ConvertFilesInMemoryContainer), written from their callers in 004.
namespace Evmenex.ASCnvLib.ASCnvLibDll
{
    public enum DataKinds
    {
        DATA_DOCUMENT,
        DATA_TABLE,
        DATA_IMAGE,
        DATA_CONTAINER,
        DATA_UNKNOWN
    }

    /// <summary>Answer of BeforeExtract: extract the item or skip it.</summary>
    public enum ExtractActions
    {
        ACTION_NON,
        ACTION_SKIP
    }

    /// <summary>Answer of Extracted: skip the item, walk into it, or convert it to text.</summary>
    public enum ProcessActions
    {
        ACTION_SKIP,
        ACTION_EXTRACT,
        ACTION_CONVERT
    }

    public class ItemInfo
    {
        public ItemInfo(long size)
        {
            Size = size;
        }

        public long Size { get; private set; }
    }

    /// <summary>RawData is an item's bytes (Extracted), Data its text (Converted).</summary>
    public class FileData
    {
        public FileData(char[] data, byte[] rawData)
        {
            Data = data;
            RawData = rawData;
        }

        public char[] Data { get; private set; }

        public byte[] RawData { get; private set; }
    }

    public delegate ExtractActions BeforeExtractCb(string itemName, ItemInfo itemInfo, ref string outFileName, object context);

    public delegate ProcessActions ExtractedCb(string itemName, ItemInfo itemInfo, DataKinds dataKind, FileData rawFileData,
        Converter.SourceInfo sourceInfo, Converter.ErrorInfo errorInfo, ref string outFileName, object context);

    public delegate bool ConvertedCb(string itemName, ItemInfo itemInfo, FileData outText, Converter.SourceInfo sourceInfo,
        Converter.ErrorInfo errorInfo, object context);
}

/*
 * Extracts the items of a container file into DataEntity entries. Data that passes MsgExtractor's
 * check goes to MsgExtractor, and anything else goes through the external converter's in-memory
 * container walk. For each item, that walk calls OnBeforeExtract and then OnExtracted, which add
 * entities to the shared dataEntities list. OnBeforeExtract stores the item name in
 * _nameBeforeExtraction for OnExtracted to use, so the two must run in that order for each item.
 * Finally, every entity name is prefixed with the container's name.
 */
using System;
using System.Collections.Generic;

using static Evmenex.ASCnvLib.Converter;
using Evmenex.ASCnvLib.ASCnvLibDll;

using Ralrilor;
using Ralrilor.Converters;
using Ralrilor.Digest;

using Edanmo.OleStorage;
using System.IO;

namespace Ralrilor.Digest
{
    class StorageExtractor : BaseExtractor
    {
        /// <summary>
        /// Holds the name captured by OnBeforeExtract until the next OnExtracted call.
        /// </summary>
        string _nameBeforeExtraction = "";

        /// <summary>
        /// The callbacks fill this list directly, so it must be created before the converter runs.
        /// </summary>
        List<DataEntity> dataEntities;

        public override List<DataEntity> GetDataEntities(string filename, byte[] data)
        {
            if (MsgExtractor.IsMsgOutlook2007(filename, data))
            {
                MsgExtractor msgExtractor = new MsgExtractor();
                dataEntities = msgExtractor.GetDataEntities(filename, data);
            }
            else
            {
                dataEntities = new List<DataEntity>();

                Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo;
                ErrorInfo errorInfo = null;

                // The callbacks add entities while this call runs. A non-null errorInfo afterwards
                // is only logged, and the entities gathered so far are kept.
                Evmenex.ASCnvLib.Converter.ConvertFilesInMemoryContainer(filename, data, "ProcessOpenXmlAsDocuments = 1",
                    OnBeforeExtract,
                    OnExtracted,
                    OnConvertedEmpty,
            out sourceInfo,
            out errorInfo,
            filename);

                if (errorInfo != null)
                    LogStream.AddString(MessageCategory.ERROR, ErrorAsText(filename, errorInfo));

            }

            // Both paths are prefixed, so item "body.txt" in "mail.zip" becomes
            // "mail.zip\body.txt", and a message body becomes "mail.msg\:BODY:".
            AddArchivePath(filename, dataEntities);

            return dataEntities;
        }

        private void AddArchivePath(string name, List<DataEntity> dataEnities)
        {
            // A null name gives a leading backslash, as in "\report.doc".
            if (name==null)
                name = "";
            foreach(DataEntity dataEntity in dataEnities)
            {
                dataEntity.Name = name + "\\" + dataEntity.Name;
            }
        }

        public ExtractActions OnBeforeExtract(string itemName, ItemInfo itemInfo,
                                ref string outFileName, object context)
        {
            try
            {
                _nameBeforeExtraction = itemName;
                // The limit is 1024*1024*128 = 134,217,728 bytes. Smaller items go on with
                // ACTION_NON, while larger ones throw into the catch, which records an error
                // entity and skips the item.
                if (itemInfo.Size < (1024 * 1024 * 128))
                    return ExtractActions.ACTION_NON;

                throw new Exception("File is too large");
            }
            catch (Exception exc)
            {
                // The item still appears in the results, as an entity with no data that carries
                // the exception text.
                AddExeptionInDataEntity(itemName, exc.ToString());
                return ExtractActions.ACTION_SKIP;
            }
        }

        private void AddExeptionInDataEntity(string itemName, string exception)
        {
            DataEntity dataEntity = new DataEntity(itemName, null);

            dataEntity.Errors.Add(new LogMessage(5, exception));
            dataEntities.Add(dataEntity);

            LogStream.AddString(MessageCategory.ERROR, converterErrorComment + itemName + " " + exception);
        }

        /// <summary>
        /// A converter error becomes an entity with no data that carries the converter's code and
        /// message, logged as a warning rather than an error.
        /// </summary>
        private void AddErrorInDataEntity(string itemName, ErrorInfo errorInfo)
        {
            DataEntity dataEntity = new DataEntity(itemName, null);

            dataEntity.Errors.Add(new LogMessage((int)errorInfo.Code, errorInfo.Message));
            dataEntities.Add(dataEntity);
            
            LogStream.AddString(MessageCategory.WARNING, ErrorAsText(itemName, errorInfo));
        }


        public ProcessActions OnExtracted(string itemName, ItemInfo itemInfo,
            DataKinds dataKind, FileData rawFileData, Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo, ErrorInfo errorInfo,
            ref string outFileName, object context)
        {
            try
            {
                // Errors for the item are recorded under the name saved by OnBeforeExtract.
                if (errorInfo != null)
                {
                    AddErrorInDataEntity(_nameBeforeExtraction, errorInfo);
                    return ProcessActions.ACTION_SKIP;
                }

                if (rawFileData != null)
                {
                    // Text documents, images, tables and mail messages keep their raw bytes as an
                    // entity and are sent on to conversion. Any other item with data is extracted
                    // further.
                    if (sourceInfo.IsTextDocument || dataKind == DataKinds.DATA_IMAGE || dataKind == DataKinds.DATA_TABLE || sourceInfo.IsMailMessage)
                    {
                        DataEntity dataEntity = new DataEntity(_nameBeforeExtraction, rawFileData.RawData);
                        dataEntities.Add(dataEntity);

                        return ProcessActions.ACTION_CONVERT;
                    }

                    return ProcessActions.ACTION_EXTRACT;
                }

                // An item with neither data nor an error is skipped without an entity.
                return ProcessActions.ACTION_SKIP;

            }
            catch (Exception exc)
            {
                // An exception inside the callback is recorded the same way as a size rejection,
                // and the item is skipped.
                AddExeptionInDataEntity(itemName, exc.ToString());
                return ProcessActions.ACTION_SKIP;
            }
        }

        public bool OnConvertedEmpty(string itemName, ItemInfo itemInfo,
                            FileData outText, Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo, ErrorInfo errorInfo,
                            object context)
        {
            // The result depends only on whether the converter reported an error.
            if (errorInfo != null)
                return false;

            return true;
        }
        
    }
}

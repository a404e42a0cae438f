/*
 * Turns one document held in memory into a list of text entities, using the library's in-memory
 * container conversion. GetTextEntities resets the shared textEntities list and starts the
 * conversion, and the library then calls back for each item. OnBeforeExtract skips items by size,
 * OnExtracted chooses whether to extract, convert or skip, and OnConverted receives the text.
 * Every callback appends either a text entity or an error entity to that same list. A failure of
 * the whole conversion adds one more error entity afterwards, and a second call on the same
 * instance replaces the list.
 */
using System;

using static Evmenex.ASCnvLib.Converter;
using Evmenex.ASCnvLib.ASCnvLibDll;
using System.Collections.Generic;


namespace Ralrilor.Digest
{
    /// <summary>
    /// FormatConverter is a common converter of documents using the ASCnvLib library.
    /// </summary>
    public class FormatConverter : BaseFormatConverter
    {
        #region Converter abstraction
        /// <summary>
        /// Limit of source file size.
        /// </summary>
        private static int limitSourceBytes = 20 * 1000 * 1000;
        /// <summary>
        /// Shared by all instances. OnBeforeExtract skips any item whose size is not strictly below
        /// this: with the default, a 19,999,999-byte item passes and a 20,000,000-byte one is
        /// skipped.
        /// </summary>
        public static int LimitSourceBytes
        {
            get { return limitSourceBytes; }
            set { limitSourceBytes = value; }
        }

        public static readonly string ConverterName = "NPAConverter";

        public static readonly bool OCR = false;

        List<TextEntity> textEntities;

        public FormatConverter(bool removeDosFormatting)
            : base(removeDosFormatting)
        {
        }

        /// <summary>
        /// Open source data and convert it to intermediate text format.
        /// </summary>
        /// <param name="filename">Document identifier.</param>
        /// <param name="data">Source document.</param>
        public override List<TextEntity> GetTextEntities(string filename, byte[] data)
        {
            // A new list for each call, so the callbacks append only this document's entities and
            // the returned list holds nothing from an earlier call.
            textEntities = new List<TextEntity>();

            Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo;
            ErrorInfo errorInfo = null;

            // The filename is also passed as the context argument; OnConverted falls back to it
            // when an item has no name.
            Evmenex.ASCnvLib.Converter.ConvertFilesInMemoryContainer(filename, data, "ProcessOpenXmlAsDocuments = 1",
                OnBeforeExtract,
                OnExtracted,
                OnConverted,
            out sourceInfo,
            out errorInfo,
            filename);

            // Only a positive code counts as a failure of the whole conversion. It is recorded as
            // an entity and also logged as an error.
            if (errorInfo != null && errorInfo.Code > 0)
            {
                TextEntity textEntity = new TextEntity(sourceInfo.FormatId, filename, ConverterName, OCR);

                textEntity.Errors.Add(new LogMessage((int)errorInfo.Code, ErrorAsText(filename, errorInfo)));
                textEntities.Add(textEntity);

                LogStream.AddString(MessageCategory.ERROR, ErrorAsText(filename, errorInfo));
            }

            return textEntities;
        }

        public ExtractActions OnBeforeExtract(string itemName, ItemInfo itemInfo,
                                ref string outFileName, object context)
        {
            try
            {
                // The throw is caught just below, so an oversize item is recorded by the same path
                // as any other exception, under format "unknown".
                if (itemInfo.Size < LimitSourceBytes)
                    return ExtractActions.ACTION_NON;

                throw new Exception("File is too large");
            }
            catch (Exception exc)
            {
                AddExeptionInTextEntity("unknown", itemName, exc.ToString());
                return ExtractActions.ACTION_SKIP;
            }
        }

        private void AddExeptionInTextEntity(string formatID, string itemName, string exception)
        {
            TextEntity textEntity = new TextEntity(formatID, itemName, ConverterName, OCR);

            // Exceptions are always recorded under code 5, while library errors in
            // AddErrorInTextEntity keep their own code.
            textEntity.Errors.Add(new LogMessage(5, exception));
            textEntities.Add(textEntity);

            LogStream.AddString(MessageCategory.ERROR, converterErrorComment + itemName + " " + exception);
 
        }

        private void AddErrorInTextEntity(string formatID, string itemName, ErrorInfo errorInfo)
        {
            TextEntity textEntity = new TextEntity(formatID, itemName, ConverterName, OCR);

            textEntity.Errors.Add(new LogMessage((int)errorInfo.Code, errorInfo.Message));
            textEntities.Add(textEntity);

            // Per-item library errors are logged as warnings, whereas callback exceptions and
            // whole-conversion failures are logged as errors.
            LogStream.AddString(MessageCategory.WARNING, ErrorAsText(itemName, errorInfo));
        }


        public ProcessActions OnExtracted(string itemName, ItemInfo itemInfo,
            DataKinds dataKind, FileData rawFileData, Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo, ErrorInfo errorInfo,
            ref string outFileName, object context)
        {
            try
            {
                // An error reported for the item takes precedence over any data that came with it.
                if (errorInfo != null)
                {
                    AddErrorInTextEntity(sourceInfo?.FormatId, itemName, errorInfo);
                    return ProcessActions.ACTION_SKIP;
                }

                if (rawFileData != null)
                {
                    // Image data goes on to conversion and other data is extracted; with no data
                    // at all, the item is skipped.
                    if (dataKind == DataKinds.DATA_IMAGE)
                        return ProcessActions.ACTION_CONVERT;

                    return ProcessActions.ACTION_EXTRACT;
                }

                return ProcessActions.ACTION_SKIP;

            }
            catch (Exception exc)
            {
                AddExeptionInTextEntity(sourceInfo?.FormatId, itemName, exc.ToString());
                return ProcessActions.ACTION_SKIP;
            }
        }

        // Converted event handler for get text from Document - Word, Excel, PowerPoint, RTF.
        public bool OnConverted(string itemName, ItemInfo itemInfo,
                            FileData outText, Evmenex.ASCnvLib.Converter.SourceInfo sourceInfo, ErrorInfo errorInfo,
                            object context)
        {
            try
            {
                if (errorInfo != null)
                {
                    AddErrorInTextEntity(sourceInfo?.FormatId, itemName, errorInfo);
                    return false;
                }

                // With no source info there is nothing to record, yet the callback still reports
                // success.
                if (sourceInfo == null)
                    return true;

                if (itemName == null)
                    itemName = (context as string);

                string data = "";
                // A missing text buffer still yields an entity with empty text, so the item
                // appears in the results.
                if (outText != null)
                    data = new string(outText.Data);

                TextEntity textEntity = new TextEntity(sourceInfo.FormatId, itemName, data, ConverterName, (int)itemInfo.Size);

                textEntities.Add(textEntity);                
            }
            catch (Exception exc)
            {
                AddExeptionInTextEntity(sourceInfo?.FormatId, itemName, exc.ToString());
                return false;
            }

            return true;
        }

        #endregion
    }
}

using System;

using Ralrilor.Digest;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Result of string converter to common intermediate format.
    /// </summary>
    public class TextEntity : BaseResponse
    {
        /// <summary>
        /// Source file identifier.
        /// </summary>
        public string Name = "";

        private SourceInfo sourceInfo;
        /// <summary>
        /// Source file properties.
        /// </summary>
        /// <see cref="SourceInfo"/>
        public SourceInfo SourceInfo
        {
            get { return sourceInfo; }
            set { sourceInfo = value; }
        }
        

        /// <summary>
        /// Output text.
        /// </summary>
        public string Text;

        /// <summary>
        /// Constructor of converter result.
        /// </summary>
        /// <param name="typeID">Source file mask ID.</param>
        /// <param name="name">Identifier of source file.</param>
        /// <param name="converter">Converter ID.</param>
        /// <param name="ocr">Use OCR service flag.</param>
        public TextEntity(string typeID, string name, string converter, bool ocr)
        {
            this.sourceInfo = new SourceInfo();

            this.Name = name;
            this.SourceInfo.Converter = converter;
            this.SourceInfo.FileName = name;
            this.SourceInfo.OCR = ocr;
            this.SourceInfo.TypeID = typeID;
        }

        /// <summary>
        /// Constructor of converter result.
        /// </summary>
        /// <param name="typeID">Source file mask ID.</param>
        /// <param name="name">Identifier of source file.</param>
        /// <param name="text">Output intermediate text.</param>
        /// <param name="converter">Converter ID.</param>
        /// <param name="ocr">Use OCR service flag.</param>
        /// <param name="pages">Pages counter.</param>
        /// <param name="sizeInBytes">Source file size.</param>
        public TextEntity(string typeID, string name, string text, string converter, bool ocr, int pages, int sizeInBytes)
        {
            this.sourceInfo = new SourceInfo();

            this.Name = name;
            this.Text = text;

            this.SourceInfo.Converter = converter;
            this.SourceInfo.FileName = name;
            this.SourceInfo.OCR = ocr;
            this.SourceInfo.Pages = pages;
            this.SourceInfo.Size = sizeInBytes;
            this.SourceInfo.TypeID = typeID;
        }

        /// <summary>
        /// Constructor of converter result.
        /// </summary>
        /// <param name="typeID">Source file mask ID.</param>
        /// <param name="name">Identifier of source file.</param>
        /// <param name="text">Output intermediate text.</param>
        /// <param name="converter">Converter ID.</param>
        /// <param name="sizeInBytes">Source file size.</param>
        public TextEntity(string typeID, string name, string text, string converter, int sizeInBytes)
        {
            this.sourceInfo = new SourceInfo();

            this.Name = name;
            this.Text = text;

            this.SourceInfo.Converter = converter;
            this.SourceInfo.FileName = name;
            this.SourceInfo.Size = sizeInBytes;
            this.SourceInfo.TypeID = typeID;
        }

       

        /// <summary>
        /// Constructor of converter result.
        /// </summary>
        /// <param name="sourceInfo">Ready setted full set of parameters of source file.</param>
        /// <param name="text">Output intermediate text.</param>
        public TextEntity(SourceInfo sourceInfo, string text)
        {
            this.Name = sourceInfo.FileName;
            this.sourceInfo = sourceInfo;
            this.Text = text;
        }

        /// <summary>
        /// Constructor of converter result.
        /// </summary>
        /// <param name="sourceInfo">Ready setted full set of parameters of source file.</param>
        /// <param name="name">Identifier of source file.</param>
        ///<param name="text">Output intermediate text.</param>
        public TextEntity(SourceInfo sourceInfo, string name, string text)
        {
            this.Name = name;
            this.sourceInfo = sourceInfo;
            this.Text = text;
        }

        /// <summary>
        /// Name of source file.
        /// </summary>
        /// <returns>String.</returns>
        public override string ToString()
        {
            return this.Name;
        }
    }
}

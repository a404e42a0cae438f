namespace Ralrilor.Digest
{
    /// <summary>
    /// FoldersSettings is a some folders settings for converter (etc.).
    /// </summary>
    public class FoldersSettings : BaseSerializator
    {
        protected string inputFolder;
        public string InputFolder
        {
            get { return inputFolder; }
            set { inputFolder = value; }
        }

        protected string outputFolder;
        public string OutputFolder
        {
            get { return outputFolder; }
            set { outputFolder = value; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FoldersSettings()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="input">Input folder.</param>
        /// <param name="output">Output folder.</param>
        public FoldersSettings(string input, string output)
        {
            this.inputFolder = input;
            this.outputFolder = output;
        }
    }

}

/*
 * Builds an HTML summary page for one TextProcessingResult by filling placeholders in the
 * Resource.Root template. GetContentAsHtmlString runs the replacements in a fixed order: path,
 * background image and title, then errors and warnings through GeneralView helpers, then the file
 * list, requested outputs and converter scenario built here, and finally Translate swaps each ##
 * token for text looked up under the html block. The page is rebuilt from the stored result on
 * every read of ContentAsHtmlString.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using Evmenex.Controls;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Represents RootView showing main text extraction parameters and results.
    /// </summary>
    public class RootView : IView
    {
        #region Macros
        /// <summary>
        /// Tokens in $$ form are placeholders for data; those in ## form are replaced with
        /// translated captions by Translate.
        /// </summary>
        public static readonly string macroLink = "$$Link$$";
        /// <summary>
        /// Literal English text appended, unencoded and untranslated, after a file name for which
        /// no document was found; it is not a placeholder that gets replaced.
        /// </summary>
        public static readonly string macroFileHasNotTextData = " (file does not contain text data)";

        public static readonly string macroFiles = "$$Files$$";
        public static readonly string macroRequisitions = "$$Requisitions$$";
        public static readonly string macroConverterScenario = "$$ConverterScenario$$";

        public static readonly string macroFilesTranslate = "##Files##";
        public static readonly string macroErrorsTranslate = "##Errors##";
        public static readonly string macroWarningsTranslate = "##Warnings##";
        public static readonly string macroRequisitionsTranslate = "##Requisitions##";
        public static readonly string macroConverterScenarioTranslate = "##ConverterScenario##";

        public static readonly string macroNoErrorsTranslate = "##no_errors_occured##";
        public static readonly string macroNoWarningsTranslate = "##no_warnings_occured##";

        public static readonly string macroTextForLink = "$$TextLink$$";

        /// <summary>
        /// Translation block name used for every TranslationManager lookup in this class.
        /// </summary>
        public static readonly string BlockName = "html";
        #endregion

        /// <summary>
        /// Set once by the constructor and read by every Form method; a null result makes page
        /// building throw NullReferenceException.
        /// </summary>
        private TextProcessingResult textProcessingResult;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="result">Text processing result to be shown.</param>
        public RootView(TextProcessingResult result)
        {
            textProcessingResult = result;
        }

        /// <summary>
        /// Content of view as HTML string
        /// </summary>
        public string ContentAsHtmlString
        {
            get
            {
                // Nothing is cached, so each read rebuilds the page from the current contents of
                // the result.
                return GetContentAsHtmlString();
            }
        }

        /// <summary>
        /// Title of view.
        /// </summary>
        public string Title
        {
            get
            {
                return TranslationManager.GetString(BlockName, 
                    "Common_processing_info",
                    "Common processing info");
            }
        }

        public string Hint
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Background image path.
        /// </summary>
        protected virtual string BackgroundImagePath
        {
            // Virtual so a derived view can supply another image; its value is inserted for
            // GeneralView.macroBgImage.
            get
            {
                return "digest.gif";
            }
        }

        /// <summary>
        /// Explorer application path (to operate with bg images).
        /// </summary>
        public readonly string ExePath = Path.GetDirectoryName(new System.Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);

        /// <summary>
        /// Returns content as HTML string (Resource.Root - result).
        /// </summary>
        /// <returns>Content as HTML string.</returns>
        private string GetContentAsHtmlString()
        {
            string result = Resource.Root.Replace(GeneralView.macroRootPath, ExePath);
            result = result.Replace(GeneralView.macroBgImage, BackgroundImagePath);
            result = result.Replace(GeneralView.macroTitle, Title);
            // Errors and warnings are filled by GeneralView helpers that take the page built so
            // far and return the updated page.
            result = GeneralView.FormErrors(textProcessingResult.Errors, result);
            result = GeneralView.FormWarnings(textProcessingResult.Warnings, result);
            result = result.Replace(macroFiles, FormFiles());
            result = result.Replace(macroRequisitions, FormRequisitions());
            result = result.Replace(macroConverterScenario, FormConversionScenario());
            // Translate must stay last: any ## token present after the earlier steps is replaced
            // by it, while a token introduced after this call would remain visible in the page.
            return Translate(result);
        }

        /// <summary>
        /// Forms string for ${Files} macro.
        /// </summary>
        /// <returns>String for ${Files} macro.</returns>
        private string FormFiles()
        {
            StringBuilder builder = new StringBuilder();
            // Each file becomes its own paragraph; with no files the placeholder is replaced by an
            // empty string.
            foreach(string file in textProcessingResult.Files)
            {
                builder.Append(GeneralView.MakeParagraphString(FormFile(file)));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Treats a file as extracted when some document's name equals it or begins with the file
        /// name followed by a backslash. For example, file C:\a.zip matches document C:\a.zip\b.txt
        /// but not C:\a.zipx, because the separator is required. Every document is scanned for each
        /// file, so the cost grows with files times documents.
        /// </summary>
        private bool FileBeenTextExtracted(string file)
        {
            foreach(Document document in textProcessingResult.Documents)
            {
                if (document.Name == file || document.Name.IndexOf(file + "\\") == 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Forms one paragraph for ${File} macro.
        /// </summary>
        /// <param name="file">File.</param>
        /// <returns>Paragraph for ${File} macro.</returns>
        private string FormFile(string file)
        {
            // The file name is HTML-encoded in both branches before the suffix is added.
            if (FileBeenTextExtracted(file))
                return HttpUtility.HtmlEncode(file);
            else
                return HttpUtility.HtmlEncode(file) + macroFileHasNotTextData;
        }

        /// <summary>
        /// Forms requisitions for ${Requisistion} macro.
        /// </summary>
        /// <returns>Requisitions for ${Requisistion} macro.</returns>
        private string FormRequisitions()
        {
            StringBuilder builder = new StringBuilder();
            // A missing QueryParams yields an empty section rather than an error;
            // FormConversionScenario uses the same guard.
            if (textProcessingResult.QueryParams == null)
                return "";
            // Each set flag adds one translated paragraph, always in the order Source, Structure,
            // Digest, Keywords, Named entities; for example Keywords | Summarization yields a
            // Digest paragraph followed by a Keywords paragraph. Flags not tested here add
            // nothing.
            if ((textProcessingResult.QueryParams.Requisitions & Requisitions.Source) != 0)
                builder.Append(GeneralView.MakeParagraphString(TranslationManager.GetString(BlockName, "SourceTitle",
                            "Source")));
            if ((textProcessingResult.QueryParams.Requisitions & Requisitions.Structure) != 0)
                builder.Append(GeneralView.MakeParagraphString(TranslationManager.GetString(BlockName, "Structure",
                            "Structure")));
            // The Summarization flag is shown under the DigestTitle caption.
            if ((textProcessingResult.QueryParams.Requisitions & Requisitions.Summarization) != 0)
                builder.Append(GeneralView.MakeParagraphString(TranslationManager.GetString(BlockName, "DigestTitle",
                            "Digest")));
            if ((textProcessingResult.QueryParams.Requisitions & Requisitions.Keywords) != 0)
                builder.Append(GeneralView.MakeParagraphString(TranslationManager.GetString(BlockName, "KeywordsTitle",
                            "Keywords")));
            if ((textProcessingResult.QueryParams.Requisitions & Requisitions.NamedEntities) != 0)
                builder.Append(GeneralView.MakeParagraphString(TranslationManager.GetString(BlockName, "Named_entities",
                            "Named entities")));
            return builder.ToString();
        }

        /// <summary>
        /// Form conversion scenario for ${ConverterScenario} macro.
        /// </summary>
        /// <returns>Conversion scenario for ${ConverterScenario} macro.</returns>
        private string FormConversionScenario()
        {
            if (textProcessingResult.QueryParams == null)
                return "";
            // The first of the four Ocr values that matches picks the caption; any other value
            // gives an empty string.
            if (textProcessingResult.QueryParams.Ocr == TextProcessParams.OcrConverterSelectionParams.OcrOnly)
                return TranslationManager.GetString(BlockName, "OCROnly", "OCR only");
            if (textProcessingResult.QueryParams.Ocr == TextProcessParams.OcrConverterSelectionParams.PreferOcr)
                return TranslationManager.GetString(BlockName, "PreferOCR", "Prefer OCR");
            if (textProcessingResult.QueryParams.Ocr == TextProcessParams.OcrConverterSelectionParams.PreferVector)
                return TranslationManager.GetString(BlockName, "PreferVector", "Prefer vector");
            if (textProcessingResult.QueryParams.Ocr == TextProcessParams.OcrConverterSelectionParams.VectorOnly)
                return TranslationManager.GetString(BlockName, "VectorOnly", "Vector only");
            return "";
        }

        /// <summary>
        /// Performs string translation if needed.
        /// </summary>
        /// <param name="html">String to be translated.</param>
        /// <returns>Translated string.</returns>
        private string Translate(string html)
        {
            // Each token is replaced throughout the page with the text found under BlockName, with
            // the English phrase passed as the last argument; a token absent from the page leaves
            // it unchanged.
            html = html.Replace(macroFilesTranslate, 
                TranslationManager.GetString(BlockName, "Files",
                    "Files"));
            html = html.Replace(macroErrorsTranslate,
                TranslationManager.GetString(BlockName, "Errors",
                    "Errors"));
            html = html.Replace(macroWarningsTranslate,
                TranslationManager.GetString(BlockName, "Warnings",
                    "Warnings"));
            html = html.Replace(macroRequisitionsTranslate,
                TranslationManager.GetString(BlockName, "Requisitions",
                    "Requisitions"));
            html = html.Replace(macroNoErrorsTranslate,
                TranslationManager.GetString(BlockName, "No_errors_occured",
                    "no errors occured"));
            html = html.Replace(macroNoWarningsTranslate,
                TranslationManager.GetString(BlockName, "No_warnings_occured",
                    "no warnings occured"));
            html = html.Replace(macroConverterScenarioTranslate,
                TranslationManager.GetString(BlockName, "Convertion_scenario",
                    "Convertion scenario"));
            return html;
        }
    }
}

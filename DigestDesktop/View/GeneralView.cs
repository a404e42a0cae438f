/*
 * Builds the whole HTML page of a document view by filling macros in a shared template: document
 * name, root path, background image, errors, warnings and title, then translated labels, then the
 * view's own body. Subclasses shape the page by overriding Title, BackgroundImagePath and
 * ContentBody. The public static error and warning helpers fill those blocks in any HTML string
 * given to them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Ralrilor.Digest.View
{
    public class GeneralView : IView
    {
        public readonly Document Document;
        /// <summary>
        /// Read from IOSync.ExeDirectory for each view and inserted unencoded at the root path
        /// macro.
        /// </summary>
        public readonly string ExePath = IOSync.ExeDirectory;
        public static readonly string macroRootPath = "$$RootPath$$";
        public static readonly string macroErrorsBlock = "$$ErrorsBlock$$";
        public static readonly string macroWarningsBlock = "$$WarningsBlock$$";
        public static readonly string macroErrors = "$$Errors$$";
        public static readonly string macroWarnings = "$$Warnings$$";
        public static readonly string macroTitle = "$$Title$$";
        public static readonly string macroBgImage = "$$BgImage$$";
        public static readonly string macroContentBody = "$$ContentBody$$";
        public static readonly string macroDocumentName = "$$DocumentName$$";       
        //Translate        
        public static readonly string macroFileTranslate = "##File##";
        public static readonly string macroErrorsTranslate = "##Errors##";
        public static readonly string macroWarningsTranslate = "##Warnings##";        
        public static readonly string macroNoErrorsTranslate = "##no_errors_occured##";
        public static readonly string macroNoWarningsTranslate = "##no_warnings_occured##";
        //\Translate
        public static readonly string macroLink = "$$Link$$";
        public static readonly string macroTextForLink = "$$TextLink$$";
        public static readonly string macroNoSource = "$$NoSource$$";
        /// <summary>
        /// Static and writable: Translate overwrites it with translated text, and the change is
        /// seen by every view.
        /// </summary>
        public static string macroNoSourceMessage = "Sorry this operation can't continue because there is no source text";

        //Translate
        public static readonly string BlockName = "html";
        //\Translate

        public GeneralView(Document document)
        {
            Document = document;
        }

        protected virtual String BackgroundImagePath
        {
            get { return "digest.gif"; }
        }

        public virtual string ContentAsHtmlString
        {
            get { return GetContentAsHtmlString(); }
        }

        public virtual string Title
        {
            get { return ""; }
        }

        public virtual String Hint
        {
            get { return ""; }
        }

        protected virtual String ContentBody
        {
            get { return ""; }
        }
        

        private string GetContentAsHtmlString()
        {
            // A view without a document renders as an empty string rather than a page.
            if (Document == null)
                return "";
            // Name and title are HTML-encoded; root path and image name go in as they are.
            string resultStr = Resource.GeneralHtmlBlock.Replace(macroDocumentName, HttpUtility.HtmlEncode(Document.Name));
            resultStr = resultStr.Replace(macroRootPath, ExePath);
            resultStr = resultStr.Replace(macroBgImage, BackgroundImagePath);

            resultStr = FormErrors(Document.Errors, resultStr);
            resultStr = FormWarnings(Document.Warnings, resultStr);
            resultStr = resultStr.Replace(macroTitle, HttpUtility.HtmlEncode(Title));
            // Must run before the body is inserted: it sets macroNoSourceMessage, which the marker
            // views read while building ContentBody, and inserting the body last keeps macros
            // inside document text from being replaced.
            resultStr = Translate(resultStr);
            resultStr = resultStr.Replace(macroContentBody, ContentBody);

            return resultStr;
        }

        public static String FormErrors(List<LogMessage> errors, String html)
        {
            // With no messages the fixed no-errors block is used; otherwise every message becomes
            // a paragraph inside the errors block.
            String errorsAsHtmlString = Resource.NoErrorsBlock_;
            if (errors.Count > 0)
                errorsAsHtmlString = CreateMessages(errors, macroErrors, Resource.ExistErrorsBlock);

            html = html.Replace(macroErrorsBlock, errorsAsHtmlString);
            return html;
        }

        public static String FormWarnings(List<LogMessage> warnings, String html)
        {
            String warningsAsHtmlString = Resource.NoWarningsBlock;
            if (warnings.Count > 0)
                warningsAsHtmlString = CreateMessages(warnings, macroWarnings, Resource.ExistWarningsBlock);
            html = html.Replace(macroWarningsBlock, warningsAsHtmlString);
            return html;
        }

        /// <summary>
        /// Concatenates one paragraph per message and puts them at blockQualifier; messages a and b
        /// become &lt;p&gt;a&lt;/p&gt;&lt;p&gt;b&lt;/p&gt;.
        /// </summary>
        public static string CreateMessages(List<LogMessage> messages, String blockQualifier, String elementAsHtml)
        {
            String paragraphs = "";
            foreach (LogMessage message in messages)
                paragraphs += MakeParagraphString(message.Text);
            return elementAsHtml.Replace(blockQualifier, paragraphs);        
        }

        /// <summary>
        /// The text goes in without HTML encoding.
        /// </summary>
        public static String MakeParagraphString(String text)
        {
            return "<p>" + text + "</p>";
        }

        protected virtual String Translate(String html)
        {
            //Translate
            html = html.Replace(macroFileTranslate, Evmenex.Controls.TranslationManager.GetString(BlockName, "File", "File"));
            // Without errors both the heading macro and the no-errors label macro are blanked;
            // warnings follow the same rule below.
            if (Document.HaveErrors())
                html = html.Replace(macroErrorsTranslate, Evmenex.Controls.TranslationManager.GetString(BlockName, "Errors", "Errors"));
            else
            {
                html = html.Replace(macroErrorsTranslate, "");
                html = html.Replace(macroNoErrorsTranslate, "");
            }

            if (Document.HaveWarnings())
                html = html.Replace(macroWarningsTranslate, Evmenex.Controls.TranslationManager.GetString(BlockName, "Warnings", "Warnings"));
            else
            {
                html = html.Replace(macroWarningsTranslate, "");
                html = html.Replace(macroNoWarningsTranslate, "");
            }
            // Runs on each page build, refreshing the shared no-source text from the translation
            // table.
            macroNoSourceMessage = Evmenex.Controls.TranslationManager.GetString(BlockName, "macroNoSourceMessage", "Highlighting of the selected element is impossible because the source is missing. The source may be missing if you didn't select source in text process settings or the source's size is too large (>500 000 symbols)");
            //\Translate
            return html;
        }
    }
}

/*
 * Renders a document's source text for GeneralView: ContentBody fills the SourceParagraph template
 * once per paragraph, with the paragraph's text HTML-encoded, and joins the results. Title is the
 * translated "SourceTitle" string, with "Source" as its fallback.
 */
using System.Text;
using System.Web;
using Evmenex.Controls;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// The page of a document's source text, paragraph by paragraph.
    /// </summary>
    public class SourceView : GeneralView
    {
        private static readonly string macroSourceParagraph = "$$SourceParagraph$$";

        public SourceView(Document document)
            : base(document)
        {
        }

        public override string Title
        {
            get { return TranslationManager.GetString(GeneralView.BlockName, "SourceTitle", "Source"); }
        }

        protected override string BackgroundImagePath
        {
            get { return "source.gif"; }
        }

        protected override string ContentBody
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                // Without text or paragraphs the page shows the no-source block, but an empty
                // paragraph list still gives an empty body.
                if (string.IsNullOrEmpty(Document.Text) || Document.Paragraphs == null)
                    return Resource.NoSourceBlock.Replace(macroNoSource, macroNoSourceMessage);
                foreach (Paragraph paragraph in Document.Paragraphs)
                    builder.Append(Resource.SourceParagraph.Replace(macroSourceParagraph, HttpUtility.HtmlEncode(paragraph.Text)));
                return builder.ToString();
            }
        }
    }
}

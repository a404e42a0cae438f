/*
 * Renders each source paragraph as HTML with every occurrence of one sentence wrapped in a marker
 * block, matching on text rather than offsets; without source text or paragraphs it shows the
 * no-source block.
 */
using System;
using System.Text;
using System.Web;

namespace Ralrilor.Digest.View
{
    class DigestSentenceMarker : GeneralView, IMarker
    {
        private String _sentence;
        private String macroEntity = "$$EntityMarker$$";
        private String macroSourceParagraph = "$$SourceParagraph$$";

        public DigestSentenceMarker(Document document, string sentence)
            : base(document)
        {
            _sentence = sentence;
        }

        public override string Title
        {
            get
            {
                return _sentence;
            }
        }

        public virtual bool IsMarker
        {
            get { return true; }
        }

        protected override string ContentBody
        {            
            get
            {
                return FormWithSentenseView();
            }
        }

        private string FormWithSentenseView()
        {
            StringBuilder resultStr = new StringBuilder();
            if (!String.IsNullOrEmpty(Document.Text) && Document.Paragraphs != null)
            {
            foreach (Paragraph paragraph in Document.Paragraphs)
            {
                // The sentence and paragraph are both encoded before matching, so they compare in
                // the same form and the marker HTML is not encoded again; the sentence must be
                // non-empty, as String.Replace rejects an empty search string.
                String sentenceStr = HttpUtility.HtmlEncode(_sentence);
                String preParagraphStr = HttpUtility.HtmlEncode(paragraph.Text);

                String markedSentence = Resource.EntityMarkerBlock.Replace(macroEntity, sentenceStr);
                    
                // Each paragraph is searched alone, so a sentence crossing a paragraph boundary is
                // not marked.
                resultStr.Append(Resource.SourceParagraph.Replace(macroSourceParagraph, preParagraphStr.Replace(sentenceStr, markedSentence)));                    
            }
            }
            else
            {
                resultStr.Append(Resource.NoSourceBlock.Replace(macroNoSource, macroNoSourceMessage));
            }
            return resultStr.ToString();
        }

        protected override string BackgroundImagePath
        {
            get { return "source.gif"; }
        }
    }
}

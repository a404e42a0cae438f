using System;
using System.Text;
using Evmenex.Controls;
using System.Web;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Represents document view for digest visualization.
    /// </summary>
    public class DigestView : GeneralView
    {
        #region Macros
        public static readonly string macroDigestSentence = "$$DigestSentence$$";
        #endregion

        private readonly string docId = "";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Document containig digest.</param>
        public DigestView(Document document, string docID)
            : base(document)
        {
            docId = docID;
        }

        /// <summary>
        /// Title of view.
        /// </summary>
        public override string Title
        {
            get 
            {
               return TranslationManager.GetString(GeneralView.BlockName, 
                   "DigestTitle",
                   "Digest");
            }
        }

        /// <summary>
        /// Background image relativee path.
        /// </summary>
        protected override string BackgroundImagePath
        {
            get { return "digest.gif"; }
        }

        /// <summary>
        /// Html string that represents body of the page.
        /// </summary>
        protected override string ContentBody
        {
            get 
            {
                return FormDigestView(docId);
            }
        }

        /// <summary>
        /// Form content of the Digest view (filling ${DigestSentence} macro).
        /// </summary>
        /// <returns>Central part of html representation of Digest view.</returns>
        private string FormDigestView(string docId)
        {
            StringBuilder builder = new StringBuilder();
            int ind = 0;
            string digestSentence, link, linkedSentence;
            foreach (ITextSource textSource in Document.Digest.Sentences)
            {
                digestSentence = Resource.DigestSentence.Replace(
                        macroDigestSentence,
                        HttpUtility.HtmlEncode(textSource.Text));
                link = DigestUriFormer.FormDigestSentence(docId, ind.ToString(), true);
                linkedSentence = Resource.LinkedColoredSentence.Replace(macroLink, link);
                builder.Append(linkedSentence.Replace(macroTextForLink, digestSentence));
                ind++;
            }
            return builder.ToString();
        }
    }
}

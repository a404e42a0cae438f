/*
 * Renders the source document as HTML paragraphs in which each stored occurrence of one entity is
 * wrapped in a marker block. The entity's fragments are sorted by start offset and consumed
 * paragraph by paragraph: a paragraph takes the fragments that start before its end, and these are
 * then removed so the next paragraph begins with the rest. Text around the markers is copied from
 * the document by offset and HTML-encoded. Without source text or paragraphs the no-source block
 * is shown instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;

namespace Ralrilor.Digest.View
{
    class DigestEntytiesMarker : GeneralView, IMarker
    {
        protected Entity _entity;
        private String macroEntity = "$$EntityMarker$$";
        private String macroSourceParagraph = "$$SourceParagraph$$";
        /// <summary>
        /// Never changed here, so IsMarker is true unless a subclass overrides it.
        /// </summary>
        private bool _isMarker = true;

        public DigestEntytiesMarker(Document document, Entity entity)
            : base(document)
        {
            _entity = entity;
        }

        public override string Title
        {
            get { return _entity.Text; }
        }

        public virtual bool IsMarker
        {
            get { return _isMarker; }
        }

        protected override string ContentBody
        {
            get
            {
                return FormWithMarkerView();
            }
        }

        private string FormWithMarkerView()
        {
            StringBuilder resultStr = new StringBuilder();
            if (!String.IsNullOrEmpty(Document.Text) && Document.Paragraphs != null)
            {
                List<Fragment> allEntityFragments = new List<Fragment>(); 
                allEntityFragments.AddRange(_entity.Entries);
               
                // Needed because ContainEntity looks only at the first fragment and the loop below
                // stops at the first fragment past the paragraph.
                allEntityFragments.Sort(CompareByStart);
                
                foreach (Paragraph paragraph in Document.Paragraphs)
                {
                    if (!ContainEntity(paragraph, allEntityFragments))
                    {
                        resultStr.Append(Resource.SourceParagraph.Replace(macroSourceParagraph, HttpUtility.HtmlEncode(paragraph.Text)));
                        continue;
                    }

                    StringBuilder paragraphSB = new StringBuilder();
                    int currSourceStart = paragraph.Start;
                    List<Fragment> currEntryList = new List<Fragment>();

                    foreach (Fragment entryFragment in allEntityFragments)
                    {
                        if (entryFragment.Start >= paragraph.Start + paragraph.Length)
                            break;
                        string betweenStr = "";
                        // Example: a paragraph with Start 10 and Length 20, and a fragment at 15
                        // with 4-character text, gives betweenStr = Text.Substring(10, 5), moves
                        // currSourceStart to 19, and leaves 11 trailing characters.
                        if (entryFragment.Start - currSourceStart > 0)
                            betweenStr = Document.Text.Substring(currSourceStart, entryFragment.Start - currSourceStart);
                        // the case that entity goes after another entity in the same paragraph
                        paragraphSB.Append(HttpUtility.HtmlEncode(betweenStr));

                        // The marker shows the fragment's own Text, and the offset advances by
                        // that length, so it must match the document text it covers.
                        paragraphSB.Append(Resource.EntityMarkerBlock.Replace(macroEntity, HttpUtility.HtmlEncode(entryFragment.Text)));
                        currSourceStart += (betweenStr.Length + entryFragment.Text.Length);

                        currEntryList.Add(entryFragment);                        
                    }

                    // You have to add string after last entity in the paragraph
                    if (paragraph.Length + paragraph.Start - currSourceStart > 0)
                        paragraphSB.Append(HttpUtility.HtmlEncode(Document.Text.Substring(currSourceStart, paragraph.Length + paragraph.Start - currSourceStart)));

                    // Removing the consumed fragments makes the next paragraph start at the first
                    // unused one.
                    foreach (Fragment entryFragment in currEntryList)
                    {
                        allEntityFragments.Remove(entryFragment);
                    }

                    resultStr.Append(Resource.SourceParagraph.Replace(macroSourceParagraph, paragraphSB.ToString()));                                        
                }
            }
            else
            {
                // Reads the shared message that Translate has already set, because ContentBody is
                // read after translation.
                resultStr.Append(Resource.NoSourceBlock.Replace(macroNoSource, macroNoSourceMessage));
            }
            return resultStr.ToString();
        }

        /// <summary>
        /// True when the earliest remaining fragment starts before this paragraph ends; an empty
        /// list means no markers remain.
        /// </summary>
        private static bool ContainEntity(Paragraph paragraph, List<Fragment> entries)
        {
            if (entries.Count == 0) 
                return false;
            if (entries[0].Start < paragraph.Start + paragraph.Length)
                return true;
            return false;
        }

        /// <summary>
        /// Ascending by Start for List.Sort; fragments with equal starts keep no defined order.
        /// </summary>
        private static int CompareByStart(Fragment x, Fragment y)
        {
            if (x.Start == y.Start)
                return 0;
            if (x.Start > y.Start)
                return 1;
            else
                return -1;
        }

        protected override string BackgroundImagePath
        {
            get { return "source.gif"; }
        }        
    }
}

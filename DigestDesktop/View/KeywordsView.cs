using System;
using System.Text;
using Evmenex.Controls;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Represents document view for keywords visualization.
    /// </summary>
    public class KeywordsView : EntitiesView
    {
        /// <summary>
        /// Title of view.
        /// </summary>
        public override string Title
        {
            get 
            {
               return TranslationManager.GetString(GeneralView.BlockName, "KeywordsTitle",
               "Keywords");
            }
        }

        /// <summary>
        /// Background image relativee path.
        /// </summary>
        protected override string BackgroundImagePath
        {
            get { return "keywords.gif"; }
        }

        /// <summary>
        /// Converter for entities before visualization.
        /// </summary>
        /// <param name="entity">Input.</param>
        /// <returns>Converted entity.</returns>
        protected override string ConvertEntity(string entity)
        {
            return entity.ToUpper();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="document">Document containig entities.</param>
        public KeywordsView(Document document, string docId)
                : base(document, EntityType.Keyword, docId)
        { 
        }
    }
}

using Evmenex.Controls;

namespace Ralrilor.Digest.View
{
    public class AdditionalKeywordsView : EntitiesView
    {
        public AdditionalKeywordsView(Document document, string docId)
            : base(document, EntityType.AdditionalKeyword, docId)
        {
        }

        public override string Title
        {
            get { return TranslationManager.GetString(GeneralView.BlockName, "AdditionalKeywordsTitle", "My keywords"); }
        }

        protected override string BackgroundImagePath
        {
            get { return "keywords.gif"; }
        }
    }
}

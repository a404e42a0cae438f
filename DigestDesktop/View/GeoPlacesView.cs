using Evmenex.Controls;

namespace Ralrilor.Digest.View
{
    public class GeoPlacesView : EntitiesView
    {
        public GeoPlacesView(Document document, string docId)
            : base(document, EntityType.GeoPlace, docId)
        {
        }

        public override string Title
        {
            get { return TranslationManager.GetString(GeneralView.BlockName, "GeoPlacesTitle", "Geographic places"); }
        }
    }
}

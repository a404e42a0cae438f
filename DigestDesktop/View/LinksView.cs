using System.Text;
using Ralrilor.Digest.Grams;
using Evmenex.Controls;

namespace Ralrilor.Digest.View
{
    public class LinksView:EntitiesView
    {
        public LinksView(Document document, string docId)
            : base(document, EntityType.Links,docId)
        {
        }
        public override string Title
        {
            get
            {
                return TranslationManager.GetString(GeneralView.BlockName, "LinksTilte",
                    "Links");
            }
        }
        protected override string BackgroundImagePath
        {
            get
            {
                return "url.gif";
            }
        }
    }
}

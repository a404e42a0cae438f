/*
 * Entity view over a document using EntityType.Unknown and the fixed, untranslated title
 * "Commons"; everything else comes from EntitiesView.
 */
namespace Ralrilor.Digest.View
{
    public class CommonsView : EntitiesView
    {
        public CommonsView(Document document, string docId)
            : base(document, EntityType.Unknown, docId)
        { 
        }
        
        public override string Title
        {
            get
            {
                return "Commons";
            }
        }
    }
}

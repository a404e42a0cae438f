/*
 * Lists a document's phone-number entities through the shared entity-list base, under the title
 * "Phone numbers".
 */
namespace Ralrilor.Digest.View
{
    public class PhoneNumbersView : EntitiesView
    {
        public PhoneNumbersView(Document document, string docId)
            : base(document, EntityType.PhoneNumbers, docId)
        {}

        public override string Title
        {
            get { return "Phone numbers"; }
        }
    }
}

/*
 * Lists the person entities of a document by passing the Persons entity type and the document id
 * to the shared entity-list base, and titles the list "Persons".
 */
using Ralrilor.Digest.Grams;
using Ralrilor.Digest.Grams.GramsOperations;

namespace Ralrilor.Digest.View
{
    public class PersonsView : EntitiesView
    {
        public PersonsView(Document document, string docId)
            : base(document, EntityType.Persons,docId)
        {
        }

        public override string Title
        {
            get
            {
                return "Persons";
            }
        }

    }
}

/*
 * Lists every entity of one type in a document as HTML links, each built from the document id, the
 * entity type and the entity's position in the list. AddressesView is that list for addresses.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Ralrilor.Digest.View
{
    public abstract class EntitiesView : GeneralView
    {
        public static readonly string macroEntity = "$$Entity$$";
        public readonly EntityType EntityType;
        public readonly String DocId;

        public EntitiesView(Document document, EntityType entityType, String docID) : base(document)
        {
            EntityType = entityType;
            DocId = docID;
        }

        protected override string ContentBody
        {
            get
            {
                return FormEntities();
            }
        }

        /// <summary>
        /// Hook for subclasses to change the displayed text; the result is HTML-encoded afterwards,
        /// so it returns plain text.
        /// </summary>
        protected virtual String ConvertEntity(String entity)
        {
            return entity;
        }

        private string FormEntities()
        {
            String entitiesAsHtmlString = "";
            List<Entity> entities = Document.GetEntities(EntityType);

            // Zero-based position in the list GetEntities returns, so the first entity gets index
            // 0 and links depend on that order.
            int index = 0;
            foreach (Entity entity in entities)
            { 
                String linkNameString = DigestUriFormer.FormEntity(DocId, entity.EntityType, HttpUtility.HtmlEncode(index.ToString()), true);
                String linkedString = Resource.LinkedColoredSentence.Replace(macroLink, linkNameString);

                String entityTextWithLink = linkedString.Replace(macroTextForLink, HttpUtility.HtmlEncode(ConvertEntity(entity.Text)));

                entitiesAsHtmlString += Resource.Entity.Replace(macroEntity, entityTextWithLink);
                index++;
            }

            // Empty when the document has no entities of this type.
            return entitiesAsHtmlString;
        }                
    }

    public class AddressesView : EntitiesView
    {             
        public AddressesView(Document document, String docId) : base(document, EntityType.Addresses, docId) { }

        public override string Title
        {
            get { return "Addresses"; }
        }
    }
}

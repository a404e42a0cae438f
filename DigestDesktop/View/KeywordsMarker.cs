/*
 * Marks a keyword's occurrences exactly as the entity marker does, but titles the view with the
 * keyword upper-cased.
 */
using System;

namespace Ralrilor.Digest.View
{
    class KeywordsMarker : DigestEntytiesMarker
    {
        public override string Title
        {
            get { return _entity.Text.ToUpper(); }
        }
        
        public KeywordsMarker(Document document, Entity entity) : base(document, entity) { }        
    }
}

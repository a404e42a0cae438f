namespace Ralrilor.Digest.View
{
    /// <summary>
    /// The page of a document: its name, its errors and its warnings.
    /// </summary>
    public class DocumentView : GeneralView
    {
        public DocumentView(Document document)
            : base(document)
        {
        }

        public override string Title
        {
            get { return Document.Name; }
        }
    }
}

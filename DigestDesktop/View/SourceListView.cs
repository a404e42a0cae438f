namespace Ralrilor.Digest.View
{
    /// <summary>
    /// The root page of a result: the common processing info and the tree of the sources, whose
    /// documents are links. Empty when the result has no sources.
    /// </summary>
    public class SourceListView : IView
    {
        private static readonly string macroSources = "$$Sources$$";
        private static readonly string bodyEnd = "</body>";

        private readonly TextProcessingResult _result;
        private readonly RootView _rootView;

        public SourceListView(TextProcessingResult result)
        {
            _result = result;
            _rootView = new RootView(result);
        }

        public string ContentAsHtmlString
        {
            get
            {
                if (_result.Files.Count == 0 && _result.Documents.Count == 0)
                    return "";
                string sources = Resource.SourceInfo.Replace(macroSources, HtmlFormer.SourcesAsHtml(_result));
                return _rootView.ContentAsHtmlString.Replace(bodyEnd, sources + bodyEnd);
            }
        }

        public string Title
        {
            get { return _rootView.Title; }
        }

        public string Hint
        {
            get { return ""; }
        }
    }
}

using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Iveonik.Controls;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Shows the element of a result that a DigestUriFormer address names: the tree asks for it, and
    /// the links of the pages name it too.
    /// </summary>
    public class ResultViewer
    {
        private static readonly Regex UriRegex = new Regex("Document='(?<document>[^']*)'Element='(?<element>[^']*)'Value='(?<value>[^']*)'");

        private readonly DigestTreeView _tree;
        private readonly WebbrowserIS _browser;
        private TextProcessingResult _result;
        private string _html = "";

        public ResultViewer(DigestTreeView tree, WebbrowserIS browser)
        {
            _tree = tree;
            _browser = browser;
            _tree.NeedNavigateElement += new NavigateElementEventHandler(tree_NeedNavigateElement);
            _browser.Navigating += new WebBrowserNavigatingEventHandler(browser_Navigating);
        }

        /// <summary>
        /// The HTML last handed to the browser.
        /// </summary>
        public string Html
        {
            get { return _html; }
        }

        public void ShowResult(TextProcessingResult result)
        {
            _result = result;
            _tree.FormTree(result);
            _tree.ExpandFirstResultTab();
            if (_tree.SelectedNode != null)
                Navigate(_tree.SelectedNode.Tag.ToString());
        }

        public void Navigate(string digestUri)
        {
            string address = Uri.UnescapeDataString(digestUri);
            IView view = CreateView(address);
            if (view == null)
                return;
            _html = view.ContentAsHtmlString;
            _browser.DocumentText = _html;
            _tree.NavigateElement(address);
        }

        /// <summary>
        /// The view that an address names, or null when it names nothing of the result.
        /// </summary>
        public IView CreateView(string digestUri)
        {
            Match match = UriRegex.Match(digestUri);
            if (_result == null || !match.Success)
                return null;
            string documentId = match.Groups["document"].Value;
            string element = match.Groups["element"].Value;
            string value = match.Groups["value"].Value;
            if (documentId == DigestUriFormer.macroRootView)
                return new SourceListView(_result);
            int number;
            if (!int.TryParse(documentId, out number) || number < 1 || number > _result.Documents.Count)
                return null;
            Document document = _result.Documents[number - 1];
            if (element == "")
                return new DocumentView(document);
            if (element == DigestUriFormer.macroSource)
                return new SourceView(document);
            if (element == DigestUriFormer.macroDigest)
                return new DigestView(document, documentId);
            if (element == DigestUriFormer.macroSentence)
                return new DigestSentenceMarker(document, document.Digest.Sentences[int.Parse(value)].Text);
            EntityType type = (EntityType)Enum.Parse(typeof(EntityType), element);
            if (value != "")
            {
                Entity entity = document.GetEntities(type)[int.Parse(value)];
                if (type == EntityType.Keyword)
                    return new KeywordsMarker(document, entity);
                return new DigestEntytiesMarker(document, entity);
            }
            switch (type)
            {
                case EntityType.Address:
                    return new AddressesView(document, documentId);
                case EntityType.GeoPlace:
                    return new GeoPlacesView(document, documentId);
                case EntityType.Keyword:
                    return new KeywordsView(document, documentId);
                case EntityType.Number:
                    return new NumbersView(document, documentId);
                case EntityType.Person:
                    return new PersonsView(document, documentId);
                case EntityType.PhoneNumber:
                    return new PhoneNumbersView(document, documentId);
                case EntityType.Link:
                    return new LinksView(document, documentId);
                case EntityType.AdditionalKeyword:
                    return new AdditionalKeywordsView(document, documentId);
                default:
                    return new CommonsView(document, documentId);
            }
        }

        private void tree_NeedNavigateElement(object sender, NavigateElementEventArgs args)
        {
            Navigate(args.DigestUri);
        }

        private void browser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            Match match = UriRegex.Match(Uri.UnescapeDataString(e.Url.OriginalString));
            if (match.Success)
            {
                e.Cancel = true;
                Navigate(match.Value);
            }
        }
    }
}

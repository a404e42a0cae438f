/*
 * Builds and drives a navigation tree over a text-processing result. FormTree clears the nodes and
 * may add an overall root entry. It then adds one node per document with its source, summary
 * sentences and entity groups, each tagged with an address from DigestUriFormer. When the focused
 * tree is about to change selection, the change is cancelled and NeedNavigateElement is raised
 * with the node's tag instead. The viewer then calls NavigateElement, which finds the node whose
 * unescaped tag matches and selects it, while the _isInitiator flag alternates between these two
 * paths.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Drawing.Drawing2D;

namespace Ralrilor.Digest.View
{
    public class DigestTreeView : TreeView,
        IDigestNavigateInitiator, IDigestNavigator
    {
        /// <summary>
        /// Read only by FormTree and ExpandFirstResultTab; when true the tree may start with the
        /// overall root entry, which pushes the first document down to index 1.
        /// </summary>
        private bool _showRoot = true;

        #region Consts

        /// <summary>
        /// Image keys; InitializeComponent names the treeImageList slots with them, and
        /// SetImageInTreeNode puts them on nodes.
        /// </summary>
        private const string icoNameDigest = "digest";
        private const string icoNameKeyword = "keyword";
        private const string icoNameAdditionalKeyword = "addKeyword";
        private const string icoNameLink = "url";
        private const string icoNameNumber = "digit";
        private const string icoNameRootDocument = "rootDocument";
        /// <summary>
        /// Blank icon used for document, sentence and entity leaf nodes; DrawNode and AfterCollapse
        /// key their dotted connector on it.
        /// </summary>
        private const string icoNameEmpty = "empty";
        private const string icoNameRoot = "root";
        private const string icoNameQuery = "query";

        #endregion

        /// <summary>
        /// Set by FormTree before any section is built, because CheckRequisitions reads its
        /// QueryParams; ExpandFirstResultTab reads it too.
        /// </summary>
        private TextProcessingResult _processResult = null;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint GetShortPathName(
            [MarshalAs(UnmanagedType.LPTStr)]
            string lpszLongPath,
            [MarshalAs(UnmanagedType.LPTStr)]
            StringBuilder pszShortPath, uint cchBuffer);

        #region IDigestNavigateInitiator Members

        public event NavigateElementEventHandler NeedNavigateElement;

        /// <summary>
        /// Raised only from DigestTreeView_BeforeSelect, carrying the tag string of the node the
        /// user tried to select.
        /// </summary>
        protected virtual void OnNeedNavigateElement(NavigateElementEventArgs args)
        {
            if (NeedNavigateElement != null)
            {
                NeedNavigateElement(this, args);
            }
        }

        #endregion

        /// <summary>
        /// True while the next selection change should become a navigation request; BeforeSelect
        /// clears it when it raises the request and sets it again on the following selection
        /// change, which it lets through.
        /// </summary>
        private bool _isInitiator = true;

        #region IDigestNavigator Members

        /// <summary>
        /// Affects only the next FormTree call; changing it does not rebuild the present nodes.
        /// </summary>
        public bool ShowRootInfo
        {
            set { _showRoot = value; }
            get { return _showRoot; }
        }

        /// <summary>
        /// Entry point for the viewer: selects the node whose tag names the given address,
        /// searching the whole tree depth first.
        /// </summary>
        public void NavigateElement(string digestUrl)
        {
            CheckAllNodes(digestUrl, Nodes);            
        }

        private static string MakeShortPathName(string longName)
        {

            StringBuilder  shortNameBuffer;
            shortNameBuffer = new StringBuilder(longName.Length);
            uint bufferSize = Convert.ToUInt16(shortNameBuffer.Capacity);

            GetShortPathName(longName, shortNameBuffer, bufferSize);

            return shortNameBuffer.ToString();
        
        }

        /// <summary>
        /// Depth-first search where each tag is unescaped with Uri.UnescapeDataString and compared
        /// case-insensitively, so a tag holding %20 matches an address with a space in that place.
        /// Every node must have a Tag, or ToString throws. A match that is already selected is
        /// skipped and the search goes on into its children. The break ends only the loop at the
        /// current level; recursive callers keep scanning their remaining siblings.
        /// </summary>
        private void CheckAllNodes(string digestUrl, TreeNodeCollection parent)
        {
            
            foreach (TreeNode node in parent)
            {
                string tag = Uri.UnescapeDataString(node.Tag.ToString());

                if( (tag.Equals(digestUrl.ToString(), StringComparison.OrdinalIgnoreCase)) 
                    && !(SelectedNode == node))
                {
                    if (node.Parent != null)
                    {
                        // Only the direct parent is expanded before selecting.
                        node.Parent.Expand();
                    }
                    // Setting SelectedNode raises BeforeSelect; it passes when the tree is
                    // unfocused or when _isInitiator was cleared by the request that led here.
                    SelectedNode = node;
                    break;
                }

                CheckAllNodes(digestUrl, node.Nodes);

                
            }

        }

        # endregion

        /// <summary>
        /// OwnerDrawAll with the DrawNode handler routes every node through it; the LineColor set
        /// here replaces the black from InitializeComponent because it runs afterwards.
        /// </summary>
        public DigestTreeView()
        {
            InitializeComponent();
            NodeMouseHover += 
                new TreeNodeMouseHoverEventHandler(DigestTreeView_NodeMouseHover);

            this.MouseEnter += new EventHandler(DigestTreeView_MouseEnter);
      
            ImageList = treeImageList;
            LineColor = SystemColors.GrayText;
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.Dock = DockStyle.Fill;
            DrawNode += new DrawTreeNodeEventHandler(DigestTreeView_DrawNode);
            AfterCollapse += new TreeViewEventHandler(DigestTreeView_AfterCollapse);
        }

        /// <summary>
        /// Repaints a collapsed blank-icon node so DrawNode runs again with IsExpanded false and no
        /// longer adds the downward stub.
        /// </summary>
        void DigestTreeView_AfterCollapse(object sender, TreeViewEventArgs e)
        {

            if (ShowLines && treeImageList != null && e.Node.ImageKey == icoNameEmpty)
            {
                Invalidate(e.Node.Bounds);
            }
            
        }

        private void DigestTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {

            // The control still does its standard drawing; the handler only adds dotted lines for
            // blank-icon nodes when lines are shown.
            e.DrawDefault = true;

            if (ShowLines && treeImageList != null && e.Node.ImageKey == icoNameEmpty )
            {
                int w = treeImageList.ImageSize.Width;

                // Centre of the icon slot, half an image width plus three pixels left of the text
                // bounds. With 16-pixel images and Bounds.Left 60, pixel is 49. With Top 20 and
                // Bottom 36 the centre row is 28, so the horizontal line runs from x 41 to 57.
                int pixel = e.Node.Bounds.Left - 3 - w / 2;
                int pixelCenter = (e.Node.Bounds.Top + e.Node.Bounds.Bottom) / 2;

                using (Pen pen = new Pen(LineColor, 1))
                {
                    pen.DashStyle = DashStyle.Dot;
                    
                    e.Graphics.DrawLine(pen, pixel - w / 2, pixelCenter, pixel + w / 2, pixelCenter);

                    // The downward stub, from the centre row down half an image width (28 to 36 in
                    // that example), is drawn only for expanded nodes and only without check
                    // boxes.
                    if (!CheckBoxes && e.Node.IsExpanded)
                    {
                        e.Graphics.DrawLine(pen, pixel, pixelCenter, pixel, pixelCenter + w / 2);
                    }

                }
            }


        }

        private void DigestTreeView_MouseEnter(object sender, EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Hand cursor while hovering a node; it stays until the mouse re-enters the control, where
        /// the MouseEnter handler restores the arrow.
        /// </summary>
        private void DigestTreeView_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            if (this.Cursor != Cursors.Hand)
            {
                this.Cursor = Cursors.Hand;
            }
        }

        #region Forn Tree Methods

        /// <summary>
        /// Rebuilds the whole tree from the result inside BeginUpdate/EndUpdate, with EndUpdate in
        /// finally so painting resumes even if a view constructor throws.
        /// </summary>
        public void FormTree(TextProcessingResult textProcessingResult)
        { 
            BeginUpdate();
        
            try
            {
                Nodes.Clear();

                int documentNo = 0;

                if (ShowRootInfo)
                {
                    // Runs before the document loop, so the root entry, when its view has content,
                    // sits at index 0.
                    AddRoot( textProcessingResult, this);
                }

                _processResult = textProcessingResult;

                foreach (Document document in textProcessingResult.Documents)
                {
                    
                    // Documents are numbered from 1 and docId is that number as text, so the first
                    // document is "1", the id ExpandFirstResultTab uses.
                    documentNo++;

                    string title = "Document " + documentNo;
                    string docId = documentNo.ToString();

                    if (document.Name != null && document.Name != "")
                    {
                        title = document.Name;
                    }

                    // Writes the chosen title back into the document object, so an unnamed third
                    // document becomes "Document 3" on the result itself before DocumentView reads
                    // it.
                    document.Name = title;

                    TreeNode rootNode = new TreeNode(new DocumentView(document).Title);
                    SetImageInTreeNode(rootNode, icoNameEmpty);
                    rootNode.Tag = DigestUriFormer.FormDocumentView(docId);

                    Nodes.Add(rootNode);

                    // Sections follow a fixed order under each document: source, summary, then
                    // entity groups; source and summary appear only when CheckRequisitions allows
                    // them.
                    if (CheckRequisitions(Requisitions.Source) && document.Text != null)
                    {
                        AddSource(document, docId, rootNode);    
                    }
                    
                    if (CheckRequisitions(Requisitions.Digest))
                    {
                        AddDigest(document, docId, rootNode);
                    }
                    
                    AddEntities(document, docId, rootNode);

                }

                if (Dock != DockStyle.Fill)
                {
                    Dock = DockStyle.Fill;
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Selects a starting node after FormTree. If the first document's summary has no
        /// sentences, it selects that document node and expands it; otherwise it selects that
        /// document's summary node. With no documents it selects the root entry. Any exception,
        /// such as a null _processResult before FormTree has run, is swallowed and nothing is
        /// selected.
        /// </summary>
        public void ExpandFirstResultTab()
        {
            try
            {
                if (_processResult.Documents.Count > 0)
                {

                    if (_processResult.Documents[0].Digest.Sentences.Count == 0)
                    {
                        CheckAllNodes(DigestUriFormer.FormDocumentView("1"), Nodes);

                        if (ShowRootInfo)
                        {
                            // With root info shown, the first document node is expected at index
                            // 1, after the root entry.
                            Nodes[1].Expand();
                        }
                        else
                        {
                            Nodes[0].Expand();
                        }
                    }
                    else
                    {
                        CheckAllNodes(DigestUriFormer.FormDigest("1"), Nodes);
                    }
                }
                else
                {
                    CheckAllNodes(DigestUriFormer.FormRootView(), Nodes);
                }

            }
            catch
            {
            }
        
        }

        /// <summary>
        /// Adds the overall root entry only when SourceListView produces non-empty HTML; the second
        /// parameter is the tree itself.
        /// </summary>
        private void AddRoot( TextProcessingResult result, TreeView tree)
        {
            SourceListView view = new SourceListView( result);

            if (view.ContentAsHtmlString != "")
            {
                TreeNode node = new TreeNode(view.Title);
                SetImageInTreeNode(node, icoNameRoot);
                node.Tag = DigestUriFormer.FormRootView();
                tree.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Adds one group node per entity type present, in a fixed order; keywords also need the
        /// Keywords requisition. Only keywords, numbers, links and additional keywords get one
        /// child per entity and their own icon. The other groups are headers without children or
        /// image key.
        /// </summary>
        private void AddEntities(Document document, string docId, TreeNode rootNode)
        {
            //Addresses
            if (document.GetEntities(EntityType.Address).Count > 0)
            {
                rootNode.Nodes.Add(
                    FormEntitiesNode(new AddressesView(document, docId), docId));
            }

            //Commons
            if (document.GetEntities(EntityType.Common).Count > 0)
            {
                rootNode.Nodes.Add(
                    FormEntitiesNode(new CommonsView(document, docId), docId));
            }

            //GeoPlaces
            if (document.GetEntities(EntityType.GeoPlace).Count > 0)
            {
                rootNode.Nodes.Add(
                    FormEntitiesNode(new GeoPlacesView(document, docId), docId));
            }

            //Keywords
            if (document.GetEntities(EntityType.Keyword).Count > 0
                && CheckRequisitions(Requisitions.Keywords))
            {

                // Keywords use KeywordsMarker for child titles; the other expandable groups use
                // DigestEntytiesMarker.
                TreeNode node = FormEntitiesNode(new KeywordsView(document, docId), docId);
                FillKeywordNode(document, docId, node);
                SetImageInTreeNode(node, icoNameKeyword);
                rootNode.Nodes.Add(node);

            }
            //Numbers
            if (document.GetEntities(EntityType.Number).Count > 0)
            {
                TreeNode node =
                    FormEntitiesNode(new NumbersView(document, docId), docId);  
                FillEntityNode(document, docId, node, EntityType.Number);
                SetImageInTreeNode(node, icoNameNumber);
                rootNode.Nodes.Add(node);

            }
            //Persons
            if (document.GetEntities(EntityType.Person).Count > 0)
            {
                rootNode.Nodes.Add(
                    FormEntitiesNode(new PersonsView(document, docId), docId));
            }

            //PhoneNumbers
            if (document.GetEntities(EntityType.PhoneNumber).Count > 0)
            {
                rootNode.Nodes.Add(
                    FormEntitiesNode(new PhoneNumbersView(document, docId), docId));
            }


            //Links
            if (document.GetEntities(EntityType.Link).Count > 0)
            {

                TreeNode node =
                    FormEntitiesNode(new LinksView(document, docId), docId);

                FillEntityNode(document, docId, node, EntityType.Link);
                SetImageInTreeNode(node, icoNameLink);

                rootNode.Nodes.Add(node);
            }

            //Additional keywords
            if (document.GetEntities(EntityType.AdditionalKeyword).Count > 0)
            {

                TreeNode node =
                    FormEntitiesNode(new AdditionalKeywordsView(document, docId), docId);

                FillEntityNode(document, docId, node, EntityType.AdditionalKeyword);
                SetImageInTreeNode(node, icoNameAdditionalKeyword);

                rootNode.Nodes.Add(node);
            }
        }

        private void FillEntityNode(Document document, string docId, TreeNode node, EntityType type)
        {
            List<Entity> entities =
                document.GetEntities(type);

            FillEntityNodes(document, docId, node, entities);
        }

        /// <summary>
        /// Tests the requisition bit in the query flags: with Requisitions holding Source and
        /// Digest, asking for Keywords masks to zero and returns false.
        /// </summary>
        private bool CheckRequisitions(Requisitions requisition)
        {
            // Any exception from the lookup, such as null QueryParams, counts as requested, so
            // every section appears.
            try
            {
                if ((_processResult.QueryParams.Requisitions & requisition) == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch
            {
                return true; //If result created from XML
            }
        
        }

        private void FillKeywordNode(Document document, string docId, TreeNode node)
        {
            List<Entity> keyWords =
                document.GetEntities( EntityType.Keyword);

            FillKeywordsNodes(document, docId, node, keyWords);
        }

        /// <summary>
        /// Child numbering starts at 0 and follows list order, so the third link gets entity number
        /// "2". That number goes into the tag that NavigateElement later matches.
        /// </summary>
        private void FillEntityNodes(Document document, string docId, TreeNode rootNode, List<Entity> entities)
        {
            int entNumber = 0;

            foreach (Entity entity in entities)
            {
                TreeNode entityNode =
                    FormEntitiesViewNode(new DigestEntytiesMarker(document, entity), entity, docId, entNumber);

                rootNode.Nodes.Add(entityNode);

                entNumber++;
            }

        }

        /// <summary>
        /// Same numbering as FillEntityNodes; only the marker type differs.
        /// </summary>
        private void FillKeywordsNodes(Document document, string docId, TreeNode rootNode, List<Entity> entities)
        {
            int entNumber = 0;

            foreach (Entity entity in entities)
            {
                TreeNode entityNode =
                    FormEntitiesViewNode(new KeywordsMarker(document, entity), entity, docId, entNumber);

                rootNode.Nodes.Add(entityNode);

                entNumber++;
            }

        }

        /// <summary>
        /// The marker supplies the title; the tag combines document id, entity type and zero-based
        /// index.
        /// </summary>
        private TreeNode FormEntitiesViewNode(DigestEntytiesMarker entityMarker, Entity entity, string docId, int entNumber)
        {
            TreeNode node =  new TreeNode(entityMarker.Title);
            node.Tag = DigestUriFormer.FormEntity(docId, entity.EntityType, entNumber.ToString(), true);
            SetImageInTreeNode(node, icoNameEmpty);
            return node;
        }

        /// <summary>
        /// Adds the summary node only when DigestView yields HTML; its sentence children are filled
        /// before the node joins the tree.
        /// </summary>
        private void AddDigest(Document document, string docId,
            TreeNode rootNode)
        {

            DigestView view = new DigestView(document, docId);

            if (view.ContentAsHtmlString != "")
            {
                TreeNode digestNode = new TreeNode(view.Title);
                SetImageInTreeNode(digestNode, icoNameDigest);
                digestNode.Tag = DigestUriFormer.FormDigest(docId);
                
                FormSentenceNode(document, docId, digestNode);

                rootNode.Nodes.Add(digestNode);
            }

        }

        /// <summary>
        /// One child per summary sentence, numbered from 0 in Sentences order, with the number
        /// placed in the tag.
        /// </summary>
        private void FormSentenceNode(Document document, string docId, TreeNode parentNode)
        {
            int sentenceNumber = 0;
            foreach (ITextSource sentence in document.Digest.Sentences)
            {

                DigestSentenceMarker sentenceView = new DigestSentenceMarker(document, sentence.Text);

                TreeNode node = new TreeNode(sentenceView.Title);
                node.Tag = DigestUriFormer.FormDigestSentence(docId, sentenceNumber.ToString(), true);
                SetImageInTreeNode(node, icoNameEmpty);
                parentNode.Nodes.Add(node);
                sentenceNumber++;
            
            }

        
        }

        private void GoToFirstDigest()
        {
            CheckAllNodes(DigestUriFormer.FormDigest("1"), Nodes);   
        }

        /// <summary>
        /// Empty text is checked again here, so a document whose Text is empty yields no source
        /// node.
        /// </summary>
        private void AddSource(Document document, string docId, TreeNode rootNode)
        {
            if (!string.IsNullOrEmpty(document.Text))
            {
                SourceView view = 
                    new SourceView(document);

                if (view.ContentAsHtmlString != "")
                {
                    TreeNode sourceNode = new TreeNode(view.Title);
                    SetImageInTreeNode(sourceNode, icoNameRootDocument);
                    sourceNode.Tag = DigestUriFormer.FormSource(docId);
                    rootNode.Nodes.Add(sourceNode);
                }
            }
        }

        /// <summary>
        /// Same key for the normal and the selected image, so the icon does not switch on
        /// selection.
        /// </summary>
        private void SetImageInTreeNode(TreeNode node, string key)
        {
            node.ImageKey = key;
            node.SelectedImageKey = key;
        }

        #endregion

        /// <summary>
        /// Group header with its title from the view and a tag naming the document and entity type;
        /// callers add children and an icon when needed.
        /// </summary>
        private TreeNode FormEntitiesNode(EntitiesView entitiesView, string docId)
        {
            
            TreeNode entitiesNode = new TreeNode(entitiesView.Title);
            entitiesNode.Tag = DigestUriFormer.FormEntities(docId, entitiesView.EntityType);

            return entitiesNode;        
        }

        /// <summary>
        /// Turns a user's selection into a navigation request. When the tree is focused and
        /// _isInitiator is set, the flag is cleared, NeedNavigateElement is raised with the node's
        /// tag and the selection is cancelled. The next BeforeSelect, for instance from
        /// NavigateElement setting SelectedNode, takes the else branch, proceeds and re-arms the
        /// flag. Selections while unfocused pass through directly.
        /// </summary>
        private void DigestTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            
            if (Focused && _isInitiator)
            {
                _isInitiator = false;

                NavigateElementEventArgs args = new NavigateElementEventArgs(e.Node.Tag.ToString());
                OnNeedNavigateElement(args);
                e.Cancel = true;

            }
            else
            {
                _isInitiator = true;
            }
        }

        private System.ComponentModel.IContainer components;
        private ImageList treeImageList;
                
        /// <summary>
        /// components owns treeImageList, so disposing it releases the images.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Inicilization

        /// <summary>
        /// Loads the image strip from resources and names its slots with the icon keys;
        /// BeforeSelect is wired here rather than in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigestTreeView));
            this.treeImageList = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // treeImageList
            // 
            this.treeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("treeImageList.ImageStream")));
            this.treeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.treeImageList.Images.SetKeyName(0, DigestTreeView.icoNameLink);
            this.treeImageList.Images.SetKeyName(1, DigestTreeView.icoNameDigest);
            this.treeImageList.Images.SetKeyName(2, DigestTreeView.icoNameNumber);
            this.treeImageList.Images.SetKeyName(3, DigestTreeView.icoNameKeyword);
            this.treeImageList.Images.SetKeyName(4, DigestTreeView.icoNameRootDocument);
            this.treeImageList.Images.SetKeyName(5, DigestTreeView.icoNameEmpty);
            this.treeImageList.Images.SetKeyName(6, DigestTreeView.icoNameRoot);
            this.treeImageList.Images.SetKeyName(7, DigestTreeView.icoNameAdditionalKeyword);
            this.LineColor = System.Drawing.Color.Black;
            this.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.DigestTreeView_BeforeSelect);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

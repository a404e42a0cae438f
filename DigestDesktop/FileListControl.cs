/*
 * Keeps the list view and a dictionary of sources in step as files and clipboard text are added,
 * removed or cleared. Files are keyed by full path and clipboard entries by their View text, and
 * removal uses the same key rule. Every add raises SourcesEnabledChanged(true), and emptying the
 * list raises it with false. Selection raises FileSelected, while a double-click or Enter raises
 * FileShowed. Removal asks for confirmation first and is reached from the context menu, the
 * Del-shortcut button and the Delete key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using SDTranslator;
using Etier.IconHelper;

namespace Ralrilor.Digest
{
    public partial class FileListControl : UserControl
    {
        /// <summary>
        /// Translate writes this text onto the remove menu item whenever the language changes.
        /// </summary>
        private string _removeSourcesTranslate  = "Remove sources";
        /// <summary>
        /// This list is set to 16x16 at 32-bit depth in the constructor and then replaces the
        /// designer's image list on fileList.
        /// </summary>
        private ImageList _smallImageList  = new ImageList();
        private ImageList _largeImageList = new ImageList();
        
        /// <summary>
        /// Supplies the icon index for each file row added in AddFiles.
        /// </summary>
        IconListManager _iconListManager;
        
        /// <summary>
        /// Holds the View of the last selected source, or an empty string after ClearSource or
        /// after removal empties the list.
        /// </summary>
        private string _selectedFile = "";
        
        public event SourcesHandler SourcesEnabledChanged;
        public event EventHandler FileWasDeleted;
        public event FileSelectEventHandler FileSelected;
        public event FileSelectEventHandler FileShowed;

        public string SelectedFile
        {
            get { return _selectedFile; }
        }
              
        /// <summary>
        /// Each On* method raises its event only when at least one handler is attached.
        /// </summary>
        protected virtual void OnSourcesEnabledChanged(SourceEventArgs args)
        {
            if (SourcesEnabledChanged != null)
                SourcesEnabledChanged(this, args);
        }

        protected virtual void OnFileWasDeleted()
        {
            if (FileWasDeleted != null)
                FileWasDeleted(this, new EventArgs ());
        }

        protected virtual void OnFileSelected(FileEventArgs args)
        {
            if (FileSelected != null)
                FileSelected(this, args);
        }

        protected virtual void OnFileShowed(FileEventArgs args)
        {
            if (FileShowed != null)
                FileShowed(this, args);
        }

        public FileListControl()
        {
            InitializeComponent();
            // Clears any rows left by the designer, so the list starts empty.
            fileList.Items.Clear();
            
            _smallImageList.ColorDepth = ColorDepth.Depth32Bit;
            _smallImageList.ImageSize = new System.Drawing.Size(16, 16);
            _iconListManager = new IconListManager(_smallImageList,_largeImageList);
            fileList.SmallImageList = _smallImageList;
        }

        /// <summary>
        /// Clipboard entries are stored under their View text, and files under their full path.
        /// </summary>
        private Dictionary<string, BaseSourceItem> _files = new Dictionary<string, BaseSourceItem>();
        public Dictionary<string, BaseSourceItem>.ValueCollection Files
        {
            get
            {
                return _files.Values;
            }
        }

        /// <summary>
        /// Paths already in _files are skipped. Example: adding C:\a\x.txt twice gives one row with
        /// text x.txt and subitem C:\a, and raises one event.
        /// </summary>
        public void AddFiles(System.Collections.Generic.IEnumerable<string> files)
        {
            foreach (string file in files)
            {
                if (!_files.ContainsKey(file))
                {
                    System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(new string[] { Path.GetFileName(file), Path.GetDirectoryName(file) }, _iconListManager.AddFileIcon ( file));
                    fileList.Items.Add(item);
                    FileItem fileItem = new FileItem(file);
                    item.Tag = fileItem ;
                    _files.Add(file, fileItem);
                    // The event is raised once for each newly added file, and not at all when
                    // every path is a duplicate.
                    OnSourcesEnabledChanged(new SourceEventArgs(true));
                }

            }

        }

        private void fileList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (fileList.SelectedIndices.Count > 0)
            {
                // With several rows selected, the last selected index wins. When the selection is
                // cleared the count is 0, so the previous _selectedFile is kept.
                int i = fileList.SelectedIndices[fileList.SelectedIndices.Count - 1];
                
                _selectedFile = (fileList.Items[i].Tag as BaseSourceItem).View;
                OnFileSelected(new FileEventArgs(fileList.Items[i].Tag as BaseSourceItem));
            }
        }

        /// <summary>
        /// Resets the selection, the rows and the dictionary together, then reports that no sources
        /// remain.
        /// </summary>
        public void ClearSource()
        {
            _selectedFile = "";
            fileList.Items.Clear();
            _files.Clear();            
            OnSourcesEnabledChanged(new SourceEventArgs(false));
        }

        public void AddClipboard ()
        {
            AddText(Clipboard.GetText());
        }

        /// <summary>
        /// Adds a text as a clipboard-like source, as the text another program sends.
        /// </summary>
        public void AddText(string text)
        {
            // A null or empty clipboard adds nothing and raises no event.
            if (String.IsNullOrEmpty(text))
                return;

            ClipboardItem file = new ClipboardItem (text);

            // Clipboard rows get no icon, and their second column is null.
            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(new string[] { file.View, null });
            fileList.Items.Add(item);
            item.Tag = file;
            _files.Add(file.View, file);
            OnSourcesEnabledChanged(new SourceEventArgs(true));
        }

        /// <summary>
        /// The context menu, buttonX1 and the Delete key all share this handler. A single
        /// confirmation covers the whole selection, and cancelling leaves everything in place.
        /// </summary>
        private void removeMenuItem_Click(object sender, EventArgs e)
        {
            if ( fileList.SelectedIndices.Count >0)
            {
                if (!AcceptDelete())
                    return;

                foreach (ListViewItem item in fileList.SelectedItems )                
                {
                    BaseSourceItem file = item.Tag as BaseSourceItem;
                    fileList.Items.Remove(item);
                    if (file is FileItem)
                        _files.Remove((file as FileItem).FilePath);
                    else
                        _files.Remove(file.View);
                }
                OnFileWasDeleted();
            }

            // This check also runs when nothing was selected, so an already empty list raises
            // SourcesEnabledChanged(false) again.
            if (fileList.Items.Count == 0)
            {
                _selectedFile = "";
                OnSourcesEnabledChanged(new SourceEventArgs(false));
            }
        }

        private bool AcceptDelete ()
        {
            // Button2 (Cancel) is the default, so pressing Enter in the dialog does not delete
            // anything.
            if (MessageBox.Show(UserMessages.DeleteSource, UserMessages.Warning,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.OK)
                return true;
            else
                return false;
        }

        private void fileList_DoubleClick(object sender, EventArgs e)
        {
            if (fileList.SelectedIndices.Count > 0)
            {
                int i = fileList.SelectedIndices[fileList.SelectedIndices.Count - 1];
                OnFileShowed(new FileEventArgs(fileList.Items[i].Tag as BaseSourceItem));
            }
        }

        private void Translate()
        {
            // The clipboard rows below take their text again from View, so their row labels follow
            // the current language.
            removeMenuItem.Text = _removeSourcesTranslate;

            foreach (ListViewItem item in fileList.Items)
            {
                if (item.Tag is ClipboardItem)                    
                    item.Text = (item.Tag as ClipboardItem).View;
            }            
        }

        private void translationAgent1_LanguageChanged(object sender, EventArgs e)
        {
            Translate();
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Cancelling the menu means it never opens when there is no selection to remove.
            if (fileList.SelectedIndices.Count == 0)
                e.Cancel = true;
        }

        private void fileList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                // Delete goes through the same confirmed removal as the menu, and Return shows the
                // last selected source just as a double-click does.
                removeMenuItem_Click(contextMenuBar1, EventArgs.Empty);
            }
            if (e.KeyCode == Keys.Return)
            {
                fileList_DoubleClick(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Carries the source item taken from the row's Tag to FileSelected and FileShowed
        /// handlers.
        /// </summary>
        public class FileEventArgs : EventArgs
        {
            public readonly BaseSourceItem File;
            
            public FileEventArgs(BaseSourceItem file)
            {
                File = file;
            }
        }

        public delegate void FileSelectEventHandler(object sender, FileEventArgs args);
    }
}

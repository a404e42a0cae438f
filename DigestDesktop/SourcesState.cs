/*
 * View state for the source panel: activating it shows the browser and sets the title label, and
 * unactivating it hides the browser.
 */
using System;
using System.Windows.Forms;
using SDTranslator;
using DevComponents.DotNetBar;

namespace Ralrilor.Digest
{   
    class SourcesState : BaseItemState
    {
        private WebBrowser _browser;
        private FileListControl _fileList;
        private DevComponents.DotNetBar.Controls.ReflectionLabel _titleLabel;
        private string _title;

        public SourcesState(WebBrowser browser, FileListControl fileList,DevComponents.DotNetBar.Controls.ReflectionLabel titleLable, string title)
        {
            _browser = browser;            
            _fileList = fileList;
            _titleLabel = titleLable;
            _title = title;
        }

        /// <summary>
        /// The base activation runs first, then the browser is shown and the title is rebuilt from
        /// the list's current selection.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            _browser.Visible = true;
            // With no selection only the plain title is shown; otherwise the selected file's view
            // text and the double-click hint are appended to it.
            if (String.IsNullOrEmpty(_fileList.SelectedFile))
            {                
                _titleLabel.Text = _title;
            }
            else
            {                
                _titleLabel.Text = _title + _fileList.SelectedFile + UserMessages.NeedDoubleClickForViewingSource;
            }
        }

        public override void Unactivate()
        {
            // The browser is hidden before the base state is unactivated, which is the reverse of
            // the order in Activate.
            _browser.Visible = false;
            base.Unactivate();
        }
    }
}

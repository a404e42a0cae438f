// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): GalleryContainer,
// built on the stock WinForms ToolStripDropDownButton; its SubItems are the drop-down items.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class GalleryContainer : ToolStripDropDownButton
    {
        public ToolStripItemCollection SubItems
        {
            get { return DropDownItems; }
        }
    }
}

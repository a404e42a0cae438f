// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): ButtonItem,
// a toolbar/ribbon button built on the stock WinForms ToolStripButton.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ButtonItem : ToolStripButton
    {
        public ButtonItem()
        {
            // Images are shown at their own size, as in a ribbon or gallery.
            ImageScaling = ToolStripItemImageScaling.None;
        }

        /// <summary>Toggles Checked (and so raises CheckedChanged) on every click.</summary>
        public bool AutoCheckOnClick
        {
            get { return CheckOnClick; }
            set { CheckOnClick = value; }
        }

        public string Tooltip
        {
            get { return ToolTipText; }
            set { ToolTipText = value; }
        }

        /// <summary>Accepted and ignored (no quick-access-toolbar customization here).</summary>
        public bool CanCustomize { get; set; }
    }
}

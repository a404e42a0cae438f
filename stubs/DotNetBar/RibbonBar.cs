// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): RibbonBar (a bar of
// ButtonItem/CheckBoxItem/GalleryContainer items) and ControlContainerItem (hosts a Control such as
// IntegerInput among those items), built on the stock WinForms ToolStrip and ToolStripControlHost.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class RibbonBar : ToolStrip
    {
        public RibbonBar()
        {
            GripStyle = ToolStripGripStyle.Hidden;
        }
    }

    public class ControlContainerItem : ToolStripControlHost
    {
        private readonly Size _size;

        /// <summary>The hosted control keeps the size it has when added.</summary>
        public ControlContainerItem(Control control)
            : base(control)
        {
            _size = control.Size;
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            return _size;
        }
    }
}

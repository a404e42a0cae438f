// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): LabelX, built on
// the stock WinForms Label. TextAlignment is accepted and does nothing.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class LabelX : Label
    {
        public StringAlignment TextAlignment { get; set; }
    }
}

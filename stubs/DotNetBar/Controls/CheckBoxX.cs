// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Controls.CheckBoxX,
// the stock WinForms CheckBox.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class CheckBoxX : CheckBox
    {
    }
}

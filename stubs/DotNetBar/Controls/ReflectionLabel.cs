// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Controls.ReflectionLabel,
// the stock WinForms Label (the mirrored-text effect is not rebuilt).
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ReflectionLabel : Label
    {
    }
}

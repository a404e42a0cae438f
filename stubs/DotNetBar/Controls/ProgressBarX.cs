// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Controls.ProgressBarX,
// the stock WinForms ProgressBar.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ProgressBarX : ProgressBar
    {
    }
}

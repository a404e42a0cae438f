// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Office2007Form,
// a plain stock WinForms Form (the Office 2007 frame styling is not rebuilt).
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class Office2007Form : Form
    {
    }
}

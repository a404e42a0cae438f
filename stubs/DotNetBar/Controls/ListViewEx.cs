// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Controls.ListViewEx,
// built on the stock WinForms ListView. Border is accepted and does nothing.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ListViewEx : ListView
    {
        private readonly ElementStyle _border = new ElementStyle();

        public ElementStyle Border
        {
            get { return _border; }
        }
    }
}

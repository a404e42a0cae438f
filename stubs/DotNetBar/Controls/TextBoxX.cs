// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Controls.TextBoxX,
// built on the stock WinForms TextBox. Border is accepted and does nothing.
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : TextBox
    {
        private readonly ElementStyle _border = new ElementStyle();

        public ElementStyle Border
        {
            get { return _border; }
        }
    }
}

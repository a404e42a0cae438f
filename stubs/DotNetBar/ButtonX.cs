// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): ButtonX and the
// enums its callers set (eButtonColor, eButtonTextAlignment, eShortcut), built on the stock WinForms
// Button. ColorTable, TextAlignment and Shortcuts are accepted and do nothing.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eButtonColor
    {
        OrangeWithBackground
    }

    public enum eButtonTextAlignment
    {
        Right
    }

    public enum eShortcut
    {
        Del
    }

    public class ButtonX : Button
    {
        private readonly List<eShortcut> _shortcuts = new List<eShortcut>();

        public eButtonColor ColorTable { get; set; }

        public eButtonTextAlignment TextAlignment { get; set; }

        public List<eShortcut> Shortcuts
        {
            get { return _shortcuts; }
        }
    }
}

// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): ContextMenuBar and
// eDotNetBarStyle. A context-menu bar is a design-time holder that is not shown at run time, so this is
// a plain stock WinForms Control that hides itself; Stretch and Style are accepted and do nothing.
using System.ComponentModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eDotNetBarStyle
    {
        Office2007
    }

    public class ContextMenuBar : Control, ISupportInitialize
    {
        public ContextMenuBar()
        {
            Visible = false;
        }

        public bool Stretch { get; set; }

        public eDotNetBarStyle Style { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

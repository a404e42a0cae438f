// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Controls.ReflectionLabel,
// the stock WinForms Label (the mirrored-text effect is not rebuilt); its text markup tags are left out.
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Controls
{
    public class ReflectionLabel : Label
    {
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = Regex.Replace(value ?? "", "<[^>]*>", ""); }
        }
    }
}

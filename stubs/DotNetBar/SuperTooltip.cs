// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): SuperTooltip,
// SuperTooltipInfo and eTooltipColor, built on the stock WinForms ToolTip (header, body and footer
// shown as lines of plain text). LicenseKey and the colour are accepted and do nothing.
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eTooltipColor
    {
        Yellow
    }

    public class SuperTooltipInfo
    {
        internal readonly string Text;

        public SuperTooltipInfo(string headerText, string footerText, string bodyText, Image bodyImage, Image footerImage, eTooltipColor color)
        {
            Text = string.Join("\n", new[] { headerText, bodyText, footerText }.Where(s => !string.IsNullOrEmpty(s)));
        }
    }

    public class SuperTooltip : ToolTip
    {
        public string LicenseKey { get; set; }

        public void SetSuperTooltip(Control control, SuperTooltipInfo info)
        {
            SetToolTip(control, info == null ? null : info.Text);
        }
    }
}

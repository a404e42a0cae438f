/*
 * Hosts the designer-built controls that set the keyword count and expression detection.
 * It passes them to and from the text processing settings; a count of 0 means automatic.
 */
using System.Windows.Forms;
namespace Ralrilor.Digest.Tabs
{
    public partial class RibbonKeywordsControl : UserControl, ITextSettings
    {
        public RibbonKeywordsControl()
        {
            InitializeComponent();
        }

        public void SetTextSettingsToView(TextProcessParams param)
        {
            cbAutoKeywordsNumber.Checked = param.KeywordsNumber == 0;
            if (param.KeywordsNumber != 0)
                nupKeywordsNumber.Value = param.KeywordsNumber;
            cbExpressionDetect.Checked = param.DetectSetExpression;
        }

        public void GetTextSettingsFromView(TextProcessParams param)
        {
            param.KeywordsNumber = cbAutoKeywordsNumber.Checked ? 0 : nupKeywordsNumber.Value;
            param.DetectSetExpression = cbExpressionDetect.Checked;
        }
    }
}

/*
 * Edits the digest size as one signed DigestSize value: a positive value is an absolute count of
 * sentences, and a negative value holds a percentage multiplied by 100. The numeric boxes accept
 * only their own ranges, which are 1 to 1000000 sentences and 1 to 100 percent.
 */
using System.Windows.Forms;

namespace Ralrilor.Digest.View
{
    public partial class DigestSizeControl : UserControl,ITextSettings
    {
        public DigestSizeControl()
        {
            InitializeComponent();
        }

        public void SetTextSettingsToView(TextProcessParams param) 
        {
            if (param.DigestSize < 0)
            {
                rbRelativeSize.Checked = true;
                // Example: -2500 shows 25 %, and integer division drops remainders, so -2550 also
                // shows 25; saving 25 % writes -2500 back. Below one percent shows the box's 1.
                nudRelativeSize.Value = System.Math.Max(1, -param.DigestSize / 100);
            }
            else
            {
                rbAbsoluteSize.Checked = true;
                nudAbsoluteSize.Value = param.DigestSize;
            }
        }
        public void GetTextSettingsFromView(TextProcessParams param)
        {
            if (rbAbsoluteSize.Checked)
                param.DigestSize = (int)nudAbsoluteSize.Value;
            else
                param.DigestSize = -(int)nudRelativeSize.Value * 100;
           
        }
    }
}

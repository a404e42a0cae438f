/*
 * Hosts the designer-built controls that set the keyword count and expression detection.
 */
using System.Windows.Forms;
namespace Ralrilor.Digest.Tabs
{
    public partial class RibbonKeywordsControl : UserControl
    {
        public RibbonKeywordsControl()
        {
            InitializeComponent();
        }
    }
}

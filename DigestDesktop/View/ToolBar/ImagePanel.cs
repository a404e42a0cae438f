/*
 * Hosts a right-docked panel that shows a fixed toolbar background image.
 */
using System.Windows.Forms;
using System.Resources;

namespace Ralrilor.Digest.View.ToolBar
{
    public partial class ImagePanel : UserControl
    {
        public ImagePanel()
        {
            InitializeComponent();
        }
    }
}

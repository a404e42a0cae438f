/*
 * A borderless about box. Clicking either link label opens its link through the shell, and
 * clicking elsewhere on the form or pressing a key closes it. On load, each label gets its link as
 * a tooltip and the build label shows the given assembly's version.
 */
using System;
using System.Windows.Forms;
using System.Reflection;

namespace Ralrilor.Digest
{
    public partial class AboutForm : Form
    {
        public static string NPLink = "http://www.company.example";
        public static string LanroRaLink = "http://www.product.example";
        
        private static string  buildPrefixText = "Build: ";
        Assembly _assembly;

        public AboutForm(Assembly assembly)
        {
            InitializeComponent();
            _assembly = assembly;
        }

        private void AboutForm_MouseClick(object sender, MouseEventArgs e)
        {
            Close();
        }

        private void lRalrilor_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(NPLink);
        }

        private void lLanroRa_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start(LanroRaLink);
        }
        
        private void AboutForm_Load(object sender, EventArgs e)
        {
            toolTip.SetToolTip(lLanroRa,  LanroRaLink);
            toolTip.SetToolTip(lRalrilor, NPLink);
            lBuild.Text = GetBuildText(_assembly);
        }

        public static string GetBuildText(Assembly assembly)
        {
            Version ver = assembly.GetName().Version;
            return buildPrefixText + ver.ToString(4);
        }

        private void AboutForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            Close();
        }
    }
}

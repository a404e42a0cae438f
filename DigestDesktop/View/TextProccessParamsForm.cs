/*
 * Builds a settings dialog in code, with a SettingsNavigator filling the form above a bottom strip
 * of OK and Cancel. The two properties pass the processing parameters and TCP connection settings
 * straight to the navigator, which holds them. A caller sets them, shows the form and reads them
 * back after OK.
 */
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Ralrilor.Digest.View.ProccessParamsDialog;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// The settings dialog: the pages of a SettingsNavigator with OK and Cancel.
    /// </summary>
    public class TextProccessParamsForm : Office2007Form
    {
        private SettingsNavigator settingsNavigator;
        private ButtonX okButton;
        private ButtonX cancelButton;

        public TextProccessParamsForm()
        {
            settingsNavigator = new SettingsNavigator();
            settingsNavigator.Dock = DockStyle.Fill;
            okButton = new ButtonX();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            cancelButton = new ButtonX();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            // RightToLeft flow puts the first control added at the right edge, so Cancel sits
            // rightmost with OK to its left.
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(settingsNavigator);
            Controls.Add(buttons);
            // Enter and Esc close the dialog with the same DialogResult that clicking the matching
            // button sets.
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Settings";
        }

        public TextProcessParams TextProcessParams
        {
            get { return settingsNavigator.TextProcessParams; }
            set { settingsNavigator.TextProcessParams = value; }
        }

        public ClientTCPConnectionSettings TCPConnectionSettings
        {
            get { return settingsNavigator.TCPConnectionSettings; }
            set { settingsNavigator.TCPConnectionSettings = value; }
        }
    }
}

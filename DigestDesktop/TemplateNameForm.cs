/*
 * Small modal dialog for typing a template name. The text box is prefilled with the suggested
 * name, focused on load and capped at twenty characters, and OK or Cancel close the dialog with
 * the matching result. EnteredName and FileName both read the same text box.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Zenvavan.Ralrilor.Digest.Client;
using Evmenex.Controls;

namespace Ralrilor.Digest
{
    public partial class TemplateNameForm : Office2007Form,ITemplateNameDialog
    {
        #region Property

        public string EnteredName
        {
            get
            {
                return textBoxX1.Text;
            }
        }

        public string FileName
        {
            get { return textBoxX1.Text; }
            set { textBoxX1.Text = value; }
        }

        #endregion

        int _maxNameLength = 20;

        public TemplateNameForm()
        {
            InitializeComponent();
        }

        public DialogResult ShowDialog(IWin32Window owner, string name)
        {
            textBoxX1.Text = name;
            return base.ShowDialog(owner);
        }

        /// <summary>
        /// Raises the button's click through its non-public OnClick method via reflection, as if
        /// the user pressed it.
        /// </summary>
        private void ClickButton(DevComponents.DotNetBar.ButtonX button)
        {
            var onClick = button.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic);
            onClick.Invoke(button, null);
        }

        #region Events
        private void TemplateNameForm_Load(object sender, EventArgs e)
        {
            if (textBoxX1.CanFocus)
            {
                textBoxX1.Focus();
                textBoxX1.Select();
            }
        }
        #endregion

        private void textBoxX1_TextChanged(object sender, EventArgs e)
        {
            // Excess text is selected and cut, so it lands on the clipboard. Pasting 25 characters
            // selects 5 characters starting at position 20 and leaves 20. The cut raises
            // TextChanged again, which then does nothing.
            if(textBoxX1.Text.Length>_maxNameLength)
            {
                textBoxX1.SelectionStart = _maxNameLength;
                textBoxX1.SelectionLength = textBoxX1.Text.Length - _maxNameLength;
                textBoxX1.Cut();
            }
        }

        public DialogResult EnterName(string name)
        {
            return ShowDialog(null, name);
        }
    }
}

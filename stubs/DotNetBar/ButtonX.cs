// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): ButtonX and the
// enums its callers set (eButtonColor, eButtonTextAlignment, eShortcut), built on the stock WinForms
// Button. ColorTable, TextAlignment and Shortcuts are accepted and do nothing.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eButtonColor
    {
        OrangeWithBackground
    }

    public enum eButtonTextAlignment
    {
        Right
    }

    public enum eShortcut
    {
        Del
    }

    public class ButtonX : Button
    {
        private readonly List<eShortcut> _shortcuts = new List<eShortcut>();

        public eButtonColor ColorTable { get; set; }

        public eButtonTextAlignment TextAlignment { get; set; }

        public List<eShortcut> Shortcuts
        {
            get { return _shortcuts; }
        }

        /// <summary>
        /// Runs the Click handlers before the button's DialogResult closes its form (Mono's Button
        /// closes the form first).
        /// </summary>
        protected override void OnClick(System.EventArgs e)
        {
            DialogResult result = DialogResult;
            DialogResult = DialogResult.None;
            base.OnClick(e);
            DialogResult = result;
            Form form = FindForm();
            if (form != null && result != DialogResult.None)
                form.DialogResult = result;
        }
    }
}

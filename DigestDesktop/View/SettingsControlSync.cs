using System.Windows.Forms;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Passes settings to one page of the settings dialog: to the page itself and to every control
    /// inside it, nested ones included, that shows a part of the settings.
    /// </summary>
    public class SettingsControlSync : BaseItemSync
    {
        private readonly Control _control;

        public SettingsControlSync(Control control)
        {
            _control = control;
        }

        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            SetTextSettingsToView(_control, settings);
        }

        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            GetTextSettingsFromView(_control, settings);
        }

        private static void SetTextSettingsToView(Control control, TextProcessParams settings)
        {
            if (control is ITextSettings)
                (control as ITextSettings).SetTextSettingsToView(settings);
            foreach (Control child in control.Controls)
                SetTextSettingsToView(child, settings);
        }

        private static void GetTextSettingsFromView(Control control, TextProcessParams settings)
        {
            if (control is ITextSettings)
                (control as ITextSettings).GetTextSettingsFromView(settings);
            foreach (Control child in control.Controls)
                GetTextSettingsFromView(child, settings);
        }
    }
}

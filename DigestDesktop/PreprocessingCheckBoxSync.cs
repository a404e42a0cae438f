/*
 * Links two ribbon check boxes to the preprocessing flags of TextProcessParams. A change to either
 * box is forwarded, with that box as sender, to the base class's OnChanged. The two overrides copy
 * both flags from the view into the settings or from the settings back to the view.
 */
namespace Ralrilor.Digest
{
    public class PreprocessingCheckBoxSync : BaseItemSync
    {
        DevComponents.DotNetBar.CheckBoxItem _preprocessingDosFormattingCheckBox;
        DevComponents.DotNetBar.CheckBoxItem _unicodeNormalizationCheckBox;

        /// <summary>
        /// Binds "Format DOS/Windows text files..." and "Unicode Normalization" to the text processing settings
        /// </summary>
        public PreprocessingCheckBoxSync(DevComponents.DotNetBar.CheckBoxItem preprocessingDosFormattingCheckBox, DevComponents.DotNetBar.CheckBoxItem unicodeNormalizationCheckBox)
        {
            _preprocessingDosFormattingCheckBox = preprocessingDosFormattingCheckBox;
            _unicodeNormalizationCheckBox = unicodeNormalizationCheckBox;
            // Both boxes share one handler, so they raise the same change notification.
            _unicodeNormalizationCheckBox.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(CheckBox_CheckedChanged);
            _preprocessingDosFormattingCheckBox.CheckedChanged += new DevComponents.DotNetBar.CheckBoxChangeEventHandler(CheckBox_CheckedChanged);
        }

        void CheckBox_CheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
        {
            OnChanged(sender);
        }

        /// <summary>
        /// Writes only the two preprocessing flags and leaves every other setting untouched.
        /// </summary>
        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            settings.PreprocessDosFormatting = _preprocessingDosFormattingCheckBox.Checked;
            settings.PreprocessUnicodeNormalize = _unicodeNormalizationCheckBox.Checked;
        }

        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            _preprocessingDosFormattingCheckBox.Checked = settings.PreprocessDosFormatting;
            _unicodeNormalizationCheckBox.Checked = settings.PreprocessUnicodeNormalize;
        }
    }
}

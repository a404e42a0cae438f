/*
 * Checks that conversion radio items and preprocessing check boxes, registered with one
 * SettingsSyncManager, show the settings written to them and give them back, and that a later
 * click in the view changes what is read.
 */
using DevComponents.DotNetBar;
using Ralrilor.Digest;
using Xunit;

namespace DigestTests
{
	public class RibbonSyncTests
	{
		/// <summary>
		/// All four items go into one bar so they act as one radio group: after OcrOnly is shown,
		/// preferVector must read unchecked.
		/// </summary>
		static CheckBoxItem Radio(RibbonBar bar)
		{
			CheckBoxItem item = new CheckBoxItem();
			item.CheckBoxStyle = eCheckBoxStyle.RadioButton;
			bar.Items.Add(item);
			return item;
		}

		[Fact]
		public void ConversionAndPreprocessingItemsCarryTheSettings()
		{
			RibbonBar bar = new RibbonBar();
			CheckBoxItem preferVector = Radio(bar), onlyVector = Radio(bar), preferOcr = Radio(bar), onlyOcr = Radio(bar);
			CheckBoxItem dosFormatting = new CheckBoxItem(), normalize = new CheckBoxItem();
			preferVector.Checked = true;
			SettingsSyncManager sync = new SettingsSyncManager();
			sync.AddItem(new ConversionRadioButtonsSync(preferVector, onlyVector, preferOcr, onlyOcr));
			sync.AddItem(new PreprocessingCheckBoxSync(dosFormatting, normalize));
			TextProcessParams settings = new TextProcessParams();
			settings.Ocr = TextProcessParams.OcrConverterSelectionParams.OcrOnly;
			settings.PreprocessDosFormatting = true;

			sync.SetTextSettingsToView(settings);
			TextProcessParams read = new TextProcessParams();
			sync.GetTextSettingsFromView(read);

			Assert.True(onlyOcr.Checked);
			Assert.False(preferVector.Checked);
			Assert.Equal(TextProcessParams.OcrConverterSelectionParams.OcrOnly, read.Ocr);
			Assert.True(read.PreprocessDosFormatting);
			// The normalize box was never set, so it reads back false.
			Assert.False(read.PreprocessUnicodeNormalize);

			// Checking another radio item in the view is what the next read must report.
			preferOcr.Checked = true;
			sync.GetTextSettingsFromView(read);
			Assert.Equal(TextProcessParams.OcrConverterSelectionParams.PreferOcr, read.Ocr);
		}
	}
}

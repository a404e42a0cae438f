/*
 * Keeps four check box items in step with the OCR converter choice held in TextProcessParams. The
 * constructor stores one OcrConverterSelectionParams value in each item's Tag, and the two
 * overrides translate between those tags and settings.Ocr. Any toggle is passed on through the
 * base class's OnChanged.
 */
using System.Collections.Generic;
using DevComponents.DotNetBar;

namespace Ralrilor.Digest
{
    class ConversionRadioButtonsSync : BaseItemSync
    {
        private CheckBoxItem _prefferVector;
        private CheckBoxItem _onlyVector;
        private CheckBoxItem _prefferOCR;
        private CheckBoxItem _onlyOCR;
        /// <summary>
        /// Items are added in fixed order: prefer vector, only vector, prefer OCR, only OCR. Both
        /// loops scan in this order, so the order decides which item wins when several are checked.
        /// </summary>
        private List<CheckBoxItem> _items = new List<CheckBoxItem>();

        public ConversionRadioButtonsSync(CheckBoxItem prefferVector, CheckBoxItem onlyVector, CheckBoxItem prefferOCR, CheckBoxItem onlyOCR)
        {
            this._prefferVector = prefferVector;
            // The Tag carries the enum value that the casts in both overrides read back.
            this._prefferVector.Tag = TextProcessParams.OcrConverterSelectionParams.PreferFileConverter;
            this._onlyVector = onlyVector;
            this._onlyVector.Tag =  TextProcessParams.OcrConverterSelectionParams.OnlyFileConverter;
            this._prefferOCR = prefferOCR;
            this._prefferOCR.Tag =  TextProcessParams.OcrConverterSelectionParams.PreferOpticConverter;
            this._onlyOCR = onlyOCR;
            this._onlyOCR.Tag =  TextProcessParams.OcrConverterSelectionParams.OnlyOpticConverter;

            _items.Add(_prefferVector);
            _items.Add(_onlyVector);
            _items.Add(_prefferOCR);
            _items.Add(_onlyOCR);

            foreach (var item in _items)
            {
                item.CheckedChanged += item_CheckedChanged;
            }
        }

        /// <summary>
        /// Passes the toggled item to OnChanged as the sender.
        /// </summary>
        private void item_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
        {
            OnChanged(sender);
        }

        /// <summary>
        /// Takes the tag of the first checked item in list order. If no item is checked,
        /// settings.Ocr keeps the value it already had.
        /// </summary>
        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            foreach (var item in _items)
            {
                if (item.Checked)
                {
                    settings.Ocr = (TextProcessParams.OcrConverterSelectionParams) item.Tag;
                    break;
                }
            }
        }

        /// <summary>
        /// Checks the first item whose tag equals settings.Ocr and leaves the other items as they
        /// are. If no tag matches, the view is not changed.
        /// </summary>
        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            foreach (var item in _items)
            {
                if ((TextProcessParams.OcrConverterSelectionParams)item.Tag == settings.Ocr)
                {
                    item.Checked = true;
                    break;
                }
            }

        }
    }
}

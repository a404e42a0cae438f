/*
 * Binds four DotNetBar controls for keyword settings to a TextProcessParams object in both
 * directions, and reports every edit through the base class's OnChanged. The auto-count check box
 * drives a two-value state that decides whether the integer input may be edited. SetEnable and
 * SetActive combine that state with the enablement of the whole group. A KeywordsNumber of 0
 * stands for automatic count both when loading into the view and when reading back. ItemChanged
 * lets the separate keywords check box switch the group on or off.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.Editors;

namespace Ralrilor.Digest
{
    public class KeywordsSettingsSync : BaseItemSync
    {
        /// <summary>
        /// Mirrors the auto-count check box so SetEnable(true) can restore the input's enablement
        /// after the group was disabled.
        /// </summary>
        private enum State
        {
            AutoCount,
            DefinedCount
        }

        private CheckBoxItem _setExpressions;
        private CheckBoxItem _autoKeywordsCount;
        private IntegerInput _keywordsCount;
        private CheckBoxItem _keywordsCheckBox;
        private State _state;

        public KeywordsSettingsSync(CheckBoxItem setExpressions, CheckBoxItem autoKeywordsCount, IntegerInput keywordsCount, CheckBoxItem keywordsCheckBox)
        {
            _setExpressions = setExpressions;
            _autoKeywordsCount = autoKeywordsCount;
            _keywordsCount = keywordsCount;
            _keywordsCheckBox = keywordsCheckBox;
            
            _autoKeywordsCount.CheckedChanged += new CheckBoxChangeEventHandler(_autoKeywordsCount_CheckedChanged);

            // Only the state is taken from the check box here; the input's Enabled stays as it is
            // until the first change or SetEnable call.
            if (_autoKeywordsCount.Checked)
            {
                _state = State.AutoCount;
            }
            else
            {
                _state = State.DefinedCount;
            }

            _setExpressions.CheckedChanged += new CheckBoxChangeEventHandler(_setExpressions_CheckedChanged);
            _keywordsCount.ValueChanged += new EventHandler(_keywordsCount_ValueChanged);
        }

        private void _keywordsCount_ValueChanged(object sender, EventArgs e)
        {
            OnChanged(sender);
        }

        private void _setExpressions_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
        {
            OnChanged(sender);
        }

        /// <summary>
        /// Only DefinedCount is acted on: it enables the input and moves focus there. For AutoCount
        /// the input is left as is, because the check box handler has already disabled it.
        /// </summary>
        private void SetActive(State state)
        {
            if (state == State.DefinedCount)
            {
                _keywordsCount.Enabled = true;
                _keywordsCount.Focus();
            }
        }
        
        private void _autoKeywordsCount_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
        {
            // The input is enabled exactly when automatic counting is off, and the state is kept
            // in step for later SetEnable calls.
            _keywordsCount.Enabled = !_autoKeywordsCount.Checked;
            if(_autoKeywordsCount.Checked)
            {
                _state = State.AutoCount;
            }
            else
            {
                _state = State.DefinedCount;
            }
            SetActive(_state);
            OnChanged(sender);
        }

        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            settings.DetectSetExpression = _setExpressions.Checked;

            // Automatic count is written as 0, and the input's value is ignored: with auto checked
            // and 15 shown, KeywordsNumber becomes 0.
            if (_autoKeywordsCount.Checked)
            {
                settings.KeywordsNumber = 0;
                return;
            }
            settings.KeywordsNumber = _keywordsCount.Value;
        }

        /// <summary>
        /// Only the keywords check box matters here; changes from other items are ignored.
        /// </summary>
        public override void ItemChanged(object sender)
        {
            if (sender == _keywordsCheckBox)
            {
                SetEnable(_keywordsCheckBox.Checked);
            }
        }

        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            _setExpressions.Checked = settings.DetectSetExpression;
            // A value of 0 selects automatic count; 10 unchecks auto and shows 10. If assigning
            // Checked raises CheckedChanged, the handler updates _state and calls OnChanged before
            // SetEnable runs below.
            if (settings.KeywordsNumber == 0)
            {
                _autoKeywordsCount.Checked = true;
            }
            else
            {
                _autoKeywordsCount.Checked = false;
                _keywordsCount.Value = settings.KeywordsNumber;
            }
            // A mask test, so the group is enabled whenever the Keywords flag is set, whatever
            // other flags accompany it.
            if ((settings.Requisitions & Requisitions.Keywords) == Requisitions.Keywords)
            {
                SetEnable(true);
            }
            else
            {
                SetEnable(false);
            }
        }

        /// <summary>
        /// Disabling turns off all three controls. Enabling turns on the two check boxes and leaves
        /// the input to SetActive, so it becomes editable only in DefinedCount.
        /// </summary>
        private void SetEnable(bool enabled)
        {
            _setExpressions.Enabled = enabled;
            _autoKeywordsCount.Enabled = enabled;
            if (enabled)
            {
                SetActive(_state);
            }
            else
            {
                _keywordsCount.Enabled = enabled;
            }
        }
    }
}

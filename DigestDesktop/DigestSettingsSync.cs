/*
 * Keeps the digest-size controls consistent. One check box switches between a relative size typed
 * into one integer input and an absolute size typed into another, and the whole group follows the
 * digest check box. Values move to and from TextProcessParams.DigestSize, where a negative number
 * means relative. _state remembers the last chosen mode, so enabling the group again restores that
 * mode's input. Changes to either input or to the mode box are passed on through OnChanged.
 */
using System;
using DevComponents.DotNetBar;
using DevComponents.Editors;

namespace Ralrilor.Digest
{
    public class DigestSettingsSync:BaseItemSync
    {
        enum State
        {
            RelativeSize,
            AbsoluteSize            
        }

        private CheckBoxItem _relativeSize;
        private CheckBoxItem _absoluteSize;
        private IntegerInput _relativeCount;
        private IntegerInput _absoluteCount;
        /// <summary>
        /// Records the last selected mode separately from the Enabled flags, so that
        /// SetEnable(true) can restore it.
        /// </summary>
        private State _state;
        private CheckBoxItem _digestCheckBox;

        public DigestSettingsSync(CheckBoxItem relativeSize, CheckBoxItem absoluteSize, IntegerInput relativeCount, IntegerInput absoluteCount, CheckBoxItem digestCheckBox)
        {
            _relativeSize = relativeSize;
            _absoluteSize = absoluteSize;
            _relativeCount = relativeCount;
            _absoluteCount = absoluteCount;
            _digestCheckBox = digestCheckBox;

            // Only the relative check box is subscribed; the mode is derived entirely from its
            // Checked value.
            _relativeSize.CheckedChanged += new CheckBoxChangeEventHandler(_relativeSize_CheckedChanged);

            if (_relativeSize.Checked)
            {
                _state = State.RelativeSize;
            }
            else
            {
                _state = State.AbsoluteSize;
            }
            _relativeCount.ValueChanged += new EventHandler(CountValueChanged);
            _absoluteCount.ValueChanged += new EventHandler(CountValueChanged);
        }
        
        private void CountValueChanged(object sender, EventArgs e)
        {
            OnChanged(sender);
        }

        /// <summary>
        /// использовать только после того как выбран или разрешен для выбора
        /// поведение не определенно
        /// </summary>
        /// <param name="state"></param>
        private void SetActive(State state)
        {
            switch (state)
            {
                case State.RelativeSize:
                {
                    SetActive(_relativeSize, _relativeCount);
                    break;
                }
                case State.AbsoluteSize:
                {
                    SetActive(_absoluteSize, _absoluteCount);
                    break;
                }
                default:
                    break;
            }
        }

        /// <summary>
        /// Enables and checks the given check box, then enables and focuses its input. The other
        /// input's Enabled flag is left as it was.
        /// </summary>
        private void SetActive(CheckBoxItem checkBox, IntegerInput input)
        {
            checkBox.Enabled = true;
            checkBox.Checked = true;
            input.Enabled = true;
            input.Focus();
        }

        /// <summary>
        /// Enables exactly one input to match the relative box, moves focus to it and records the
        /// mode.
        /// </summary>
        private void _relativeSize_CheckedChanged(object sender, CheckBoxChangeEventArgs e)
        {
            _relativeCount.Enabled = _relativeSize.Checked;
            _absoluteCount.Enabled = !(_relativeSize.Checked);
            if (_relativeSize.Checked)
            {
                _relativeCount.Focus();
                _state = State.RelativeSize;
            }
            else
            {
                _absoluteCount.Focus();
                _state = State.AbsoluteSize;
            }
            OnChanged(sender);
        }

        /// <summary>
        /// The relative count is stored negated and multiplied by 100: a relative count of 5
        /// becomes DigestSize -500, while an absolute 300 stays 300.
        /// </summary>
        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            if (_relativeSize.Checked)
            {
                settings.DigestSize = -_relativeCount.Value *100;
            }
            else
            {
                settings.DigestSize = _absoluteCount.Value;                
            }
        }

        /// <summary>
        /// Reverses GetTextSettingsFromView: -500 shows as relative 5 and 300 as absolute 300.
        /// Integer division drops the remainder, so -550 also shows 5, and 0 counts as absolute.
        /// </summary>
        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            if (settings.DigestSize < 0)
            {
                _relativeSize.Checked = true;
                _relativeCount.Value = -settings.DigestSize /100;                
            }
            else
            {
                _absoluteSize.Checked = true;
                _absoluteCount.Value = settings.DigestSize;
            }
            // When Requisitions lacks the Digest flag, the mode boxes and both inputs are
            // disabled.
            if((settings.Requisitions & Requisitions.Digest) == Requisitions.None)
            {
                SetEnable(false);
            }
            else
            {
                SetEnable(true);
            }
        }
        
        private void SetEnable(bool enabled)
        {
            _relativeSize.Enabled = enabled;
            _absoluteSize.Enabled = enabled;

            if (enabled)
            {
                SetActive(_state);
            }
            else
            {
                _relativeCount.Enabled = enabled;
                _absoluteCount.Enabled = enabled;
            }
        }

        /// <summary>
        /// Reacts only to the digest check box and ignores every other sender.
        /// </summary>
        public override void ItemChanged(object sender)
        {
            if (sender == _digestCheckBox)
            {
                SetEnable(_digestCheckBox.Checked);
            }
        }
    }
}

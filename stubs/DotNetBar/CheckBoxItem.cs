// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): CheckBoxItem
// (check box or radio button shown as a toolbar/ribbon item), CheckBoxChangeEventHandler/Args and
// eCheckBoxStyle, built on the stock WinForms ToolStripLabel with a check/radio glyph as its image.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eCheckBoxStyle
    {
        CheckBox,
        RadioButton
    }

    public class CheckBoxChangeEventArgs : EventArgs
    {
    }

    public delegate void CheckBoxChangeEventHandler(object sender, CheckBoxChangeEventArgs e);

    public class CheckBoxItem : ToolStripLabel
    {
        private bool _checked;
        private eCheckBoxStyle _style;

        public CheckBoxItem()
        {
            UpdateGlyph();
        }

        public event CheckBoxChangeEventHandler CheckedChanged;

        /// <summary>
        /// Setting a radio-style item to true first unchecks the other radio-style items of the
        /// same container, then checks this one. CheckedChanged is raised on every real change.
        /// </summary>
        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (value == _checked)
                {
                    return;
                }
                if (value && _style == eCheckBoxStyle.RadioButton && Owner != null)
                {
                    foreach (ToolStripItem item in Owner.Items)
                    {
                        CheckBoxItem other = item as CheckBoxItem;
                        if (other != null && other != this && other._style == eCheckBoxStyle.RadioButton)
                        {
                            other.Checked = false;
                        }
                    }
                }
                _checked = value;
                UpdateGlyph();
                if (CheckedChanged != null)
                {
                    CheckedChanged(this, new CheckBoxChangeEventArgs());
                }
            }
        }

        public eCheckBoxStyle CheckBoxStyle
        {
            get { return _style; }
            set
            {
                _style = value;
                UpdateGlyph();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // A radio item is only checked by a click, never unchecked.
            Checked = _style == eCheckBoxStyle.RadioButton || !_checked;
            base.OnClick(e);
        }

        private void UpdateGlyph()
        {
            Bitmap glyph = new Bitmap(13, 13);
            using (Graphics g = Graphics.FromImage(glyph))
            {
                ButtonState state = _checked ? ButtonState.Checked : ButtonState.Normal;
                if (_style == eCheckBoxStyle.RadioButton)
                {
                    ControlPaint.DrawRadioButton(g, 0, 0, 13, 13, state);
                }
                else
                {
                    ControlPaint.DrawCheckBox(g, 0, 0, 13, 13, state);
                }
            }
            Image old = Image;
            Image = glyph;
            if (old != null)
            {
                old.Dispose();
            }
        }
    }
}

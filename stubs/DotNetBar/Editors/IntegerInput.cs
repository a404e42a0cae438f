// Stand-in for DevComponents DotNetBar (commercial UI suite, not available here): Editors.IntegerInput,
// built on the stock WinForms NumericUpDown with an int Value. ShowUpDown and BackgroundStyle are
// accepted and do nothing (the up/down buttons are always shown).
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.Editors
{
    public class IntegerInput : NumericUpDown
    {
        private readonly ElementStyle _backgroundStyle = new ElementStyle();

        public IntegerInput()
        {
            Minimum = int.MinValue;
            Maximum = int.MaxValue;
        }

        public new int Value
        {
            get { return (int)base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }

        public bool ShowUpDown { get; set; }

        public ElementStyle BackgroundStyle
        {
            get { return _backgroundStyle; }
        }

        /// <summary>Takes a typed whole number at once, so ValueChanged fires while typing.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            int typed;
            if (int.TryParse(Text, out typed) && typed >= Minimum && typed <= Maximum)
            {
                ValidateEditText();
            }
        }
    }
}

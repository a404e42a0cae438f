/*
 * Ties an item's active state to a WinForms control's visibility; Activate raises BecameActive
 * before showing the control, so handlers still see it hidden.
 */
using System.Windows.Forms;
using Ralrilor.Digest;

namespace Ralrilor.Digest.View
{
    class ControlState : BaseItemState
    {
        private Control _control;

        public ControlState(Control control)
        {
            _control = control;            
        }
        
        public override void Activate()
        {
            base.Activate();
            _control.Visible = true;
        }

        public override void Unactivate()
        {
            base.Unactivate();
            _control.Visible = false;
        }
    }
}

/*
 * Abstract base for objects that copy TextProcessParams into and out of a view; subclasses call
 * OnChanged to raise Changed with whatever sender they pass.
 */
using System;

namespace Ralrilor.Digest
{
    public abstract class BaseItemSync : ITextSettings
    {
        public abstract void SetTextSettingsToView(TextProcessParams settings ) ;
        public abstract void GetTextSettingsFromView(TextProcessParams settings );
        public event EventHandler Changed;
        protected virtual void OnChanged(object sender)
        {
            if (Changed != null)
                Changed(sender, new EventArgs());
        }

        public virtual void ItemChanged(object sender)
        {}
    }
}

/*
 * Keeps an item's active flag and raises BecameActive whenever Activate runs; Unactivate only
 * clears the flag and raises nothing.
 */
using System;

namespace Ralrilor.Digest
{
    public abstract class BaseItemState
    {
        private bool _active = false;

        /// <summary>
        /// Setting Active directly changes the flag without raising BecameActive.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        public event EventHandler BecameActive;

        protected virtual void OnBecameActive()
        {
            if (BecameActive != null)
                BecameActive(this, new EventArgs());
        }

        public virtual void Activate() 
        {
            _active = true;
            OnBecameActive();
        }

        public virtual void Unactivate() 
        {
            _active = false;
        }
    }
}

using System;
using System.Collections.Generic;

namespace Ralrilor.Digest
{
    /// <summary>
    /// Keeps track of the navigation items and the active one among them.
    /// </summary>
    public class NavigationManager
    {
        #region Variables

        private BaseItemState _activeItem;
        private List<BaseItemState> _items = new List<BaseItemState>();

        #endregion

        /// <summary>
        /// Raised when one of the items becomes active.
        /// </summary>
        public EventHandler ChildActivated;

        /// <summary>
        /// Constructor
        /// </summary>
        public NavigationManager()
        {
        }

        /// <summary>
        /// Currently active item
        /// </summary>
        public BaseItemState ActiveItem
        {
            get
            {
                return _activeItem;
            }
            set
            {
                _activeItem = value;
            }
        }

        /// <summary>
        /// Adds item under the control of the manager
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(BaseItemState item)
        {
            _items.Add(item);
            item.BecameActive += new EventHandler(item_BecameActive);
        }

        /// <summary>
        /// Raises ChildActivated
        /// </summary>
        protected virtual void OnChildActivated()
        {
            if (ChildActivated != null)
            {
                ChildActivated(this, new EventArgs());
            }
        }

        /// <summary>
        /// Makes the sender active item and deactivates all the others
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void item_BecameActive(object sender, EventArgs e)
        {
            _activeItem = sender as BaseItemState;
            OnChildActivated();
            foreach (BaseItemState item in _items)
            {
                if (item != sender)
                {
                    item.Unactivate();
                }
            }
        }

        /// <summary>
        /// Deactivates all items
        /// </summary>
        public void MakeAllUnActive()
        {
            foreach (BaseItemState item in _items)
            {
                item.Unactivate();
            }
        }
    }
}

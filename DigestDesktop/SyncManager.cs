/*
 * Keeps registered items in step: a Changed event from any one item is passed, with that item as
 * sender, to the ItemChanged method of every registered item, including the sender.
 */
using System;
using System.Collections.Generic;

namespace Ralrilor.Digest
{
    class SyncManager
    {
        private List<BaseItemSync> _items = new List <BaseItemSync> ();

        public void AddItem ( BaseItemSync item)
        {
            _items.Add( item);
            // Subscribing here means each added item both receives and triggers broadcasts.
            item.Changed += new EventHandler(item_Changed);
        }

        private void item_Changed(object sender, EventArgs e)
        {
            foreach (BaseItemSync item in _items)
            {
                item.ItemChanged( sender);
            }
        }
    }
}

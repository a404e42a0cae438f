/*
 * Keeps a set of settings views consistent. Each registered item's Changed event is broadcast back
 * to every item, the sender included, through ItemChanged, after which SettingsChanged fires once.
 * Loading and reading settings are passed to all items in registration order, so later items
 * overwrite what earlier ones wrote to the same settings object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ralrilor.Digest.View;

namespace Ralrilor.Digest
{
    public class SettingsSyncManager : ITextSettings
    {

        private List<BaseItemSync> _items = new List<BaseItemSync>();
        

        public event EventHandler SettingsChanged;

        protected virtual void OnSettingsChanged(EventArgs args)
        {
            if (SettingsChanged != null)
            {
                SettingsChanged(this, args);
            }
        }

        /// <summary>
        /// Subscribes at once; adding the same item twice lists it twice and subscribes twice.
        /// </summary>
        public void AddItem(BaseItemSync item)
        {
            _items.Add(item);
            item.Changed += new EventHandler(item_Changed);
        }

        private void item_Changed(object sender, EventArgs e)
        {
            foreach (BaseItemSync item in _items)
            {
                item.ItemChanged(sender);
            }

            OnSettingsChanged(new EventArgs());
        }

        public void SetTextSettingsToView(TextProcessParams settings)
        {
            foreach (BaseItemSync item in _items)
            {
                item.SetTextSettingsToView(settings);
            }
        }

        public void GetTextSettingsFromView(TextProcessParams settings)
        {
            foreach (BaseItemSync item in _items)
            {
                item.GetTextSettingsFromView(settings);
            }
        }
    }
}

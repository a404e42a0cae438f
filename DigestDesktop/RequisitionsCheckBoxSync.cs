/*
 * Keeps four check boxes (digest, keywords, entities, source) in step with the requested-results
 * flags in the text settings and with four toolbar buttons. Each check box carries its button in
 * Tag. A button change arrives through ItemChanged and copies the button's state to the matching
 * box, while any box change is reported through the inherited OnChanged. Settings are read by
 * OR-ing the flags of the checked boxes and written by testing each flag.
 */
using System.Collections.Generic;
using DevComponents.DotNetBar;
using Zenvavan.Ralrilor.Digest.Client;
using Zenvavan.Ralrilor.GenericDigest;

namespace Ralrilor.Digest
{
    public class RequisitionsCheckBoxSync : BaseItemSync
    {
        private CheckBoxItem _digest;
        private CheckBoxItem _keywords;
        private CheckBoxItem _entities;
        private CheckBoxItem _source;

        private List<CheckBoxItem> _items = new List<CheckBoxItem>(); 
        public RequisitionsCheckBoxSync(CheckBoxItem digest, CheckBoxItem keywords, CheckBoxItem entities, CheckBoxItem source, 
                                        ButtonItem digestButton, ButtonItem keywordsButton, ButtonItem entitiesButton, ButtonItem sourceButton)
        {
            _digest = digest;
            _keywords = keywords;
            _entities = entities;
            _source = source;

            // Tag links each box to its button, so ItemChanged can find the box by reference
            // comparison.
            _digest.Tag = digestButton;
            _keywords.Tag = keywordsButton;
            _entities.Tag = entitiesButton;
            _source.Tag = sourceButton;

            _items.Add(_digest);
            _items.Add(_keywords);
            _items.Add(_entities);
            _items.Add(_source);

            foreach (var item in _items)
            {
                item.CheckedChanged += StateChanged;
            }
        }

        private void StateChanged(object sender, CheckBoxChangeEventArgs e)
        {
            OnChanged(sender);
        }

        public override void ItemChanged(object sender)
        {
            foreach (var item in _items)
            {
                // Only the box whose Tag is this exact button is updated; senders that are not one
                // of the four buttons change nothing.
                if (item.Tag == sender)
                {
                    item.Checked = (sender as ButtonItem).Checked;
                }
            }
        }

        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            SetChecked(settings, Requisitions.Digest, _digest);
            SetChecked(settings, Requisitions.Keywords, _keywords);
            SetChecked(settings, Requisitions.Entities, _entities);
            SetChecked(settings, Requisitions.Source, _source);
        }

        private void SetChecked(TextProcessParams settings, Requisitions requisition, CheckBoxItem item)
        {
            if ((settings.Requisitions & requisition) != 0)
            {
                item.Checked = true;
            }
            else
            {
                item.Checked = false;
            }
        }

        public override void GetTextSettingsFromView(TextProcessParams settings)
        {
            // Starting from None means unchecked boxes clear their flags instead of keeping values
            // from earlier settings.
            settings.Requisitions = Requisitions.None;

            SetInSettings(settings, Requisitions.Digest, _digest);
            SetInSettings(settings, Requisitions.Keywords, _keywords);
            SetInSettings(settings, Requisitions.Entities, _entities);
            // The source box drives two flags: when it is checked, both Format and Source are set,
            // while SetTextSettingsToView checks the box from Source alone.
            SetInSettings(settings, Requisitions.Format, _source);
            SetInSettings(settings, Requisitions.Source, _source);

        }

        private void SetInSettings(TextProcessParams settings, Requisitions requisition, CheckBoxItem item)
        {
            if (item.Checked)
            {
                settings.Requisitions = settings.Requisitions | requisition;
            }
        }
    }
}

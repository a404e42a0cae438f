/*
 * Mirrors the four requisition check boxes onto four toolbar buttons and converts the buttons'
 * checked states to and from the Requisitions flags in TextProcessParams. Each button keeps its
 * check box in Tag, so ItemChanged finds the button for a changed check box by reference. Changes
 * to the buttons are reported through OnChanged.
 */
using System;
using System.Collections.Generic;
using DevComponents.DotNetBar;
using DevComponents.Editors;

namespace Ralrilor.Digest
{
    public class RequisitionsButtonsSync: BaseItemSync
    {
        private ButtonItem _digestButton;
        private ButtonItem _keywordsButton;
        private ButtonItem _entitiesButton;
        private ButtonItem _sourceButton;

        /// <summary>
        /// Holds the four buttons in the order digest, keywords, entities, source. The constructor
        /// and ItemChanged both walk this list.
        /// </summary>
        private List<ButtonItem> _items = new List<ButtonItem>();

        public RequisitionsButtonsSync(ButtonItem digestButton,        ButtonItem keywordsButton,
                                       ButtonItem entitiesButton,      ButtonItem sourceButton,
                                       CheckBoxItem digest,            CheckBoxItem keywords,
                                       CheckBoxItem entities,          CheckBoxItem source)
        {
            _digestButton = digestButton;
            _keywordsButton = keywordsButton;
            _entitiesButton = entitiesButton;
            _sourceButton = sourceButton;
            _digestButton.Tag = digest;
            _keywordsButton.Tag = keywords;
            _entitiesButton.Tag = entities;
            _sourceButton.Tag = source;

            _items.Add(_digestButton);
            _items.Add(_keywordsButton);
            _items.Add(_entitiesButton);
            _items.Add(_sourceButton);

            foreach (ButtonItem item in _items)
            {
                item.CheckedChanged +=new EventHandler(StateChanged);
            }
        }

        private void StateChanged(object sender, EventArgs e)
        {
            OnChanged(sender);
        }

        public override void ItemChanged(object sender)
        {
            foreach (ButtonItem item in _items)
            {
                // Tag holds the matching check box, and sender is cast to CheckBoxItem only after
                // it matches a Tag, so senders that are not check boxes are skipped.
                if (item.Tag == sender)
                {
                    item.Checked = (sender as CheckBoxItem).Checked;
                }
            }
        }

        /// <summary>
        /// Title has no button of its own; the source button's state here is taken from the Source
        /// flag alone.
        /// </summary>
        public override void SetTextSettingsToView(TextProcessParams settings)
        {
            SetChecked(settings.Requisitions, Requisitions.Digest, _digestButton);
            SetChecked(settings.Requisitions, Requisitions.KeyWords, _keywordsButton);
            SetChecked(settings.Requisitions, Requisitions.Entities, _entitiesButton);
            SetChecked(settings.Requisitions, Requisitions.Source, _sourceButton);
        }

        private void SetChecked(Requisitions reqCurrent, Requisitions requisition, ButtonItem item)
        {
            if ((reqCurrent & requisition) != Requisitions.None)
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
            // Starting from None means unchecked buttons clear their flags, and any flag without a
            // button is dropped as well.
            settings.Requisitions = Requisitions.None;
            SetInSettings(settings, Requisitions.Digest,   _digestButton);
            SetInSettings(settings, Requisitions.KeyWords, _keywordsButton);
            SetInSettings(settings, Requisitions.Entities, _entitiesButton);
            // The source button stands for both the Title and Source flags: when checked it adds
            // both, and when unchecked it adds neither.
            SetInSettings(settings, Requisitions.Title, _sourceButton);
            SetInSettings(settings, Requisitions.Source, _sourceButton);
        }
        
        private void SetInSettings(TextProcessParams settings, Requisitions requisition, ButtonItem item)
        {
            if (item.Checked)
            {
                settings.Requisitions |= requisition;
            }
        }
    }
}

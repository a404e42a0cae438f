/*
 * Maps the requisition bit mask of TextProcessParams onto four check boxes and back, and enables
 * the keyword and digest sub-controls only while their boxes are checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Ralrilor.Digest.View
{
    public partial class RequisitionsControl : UserControl, ITextSettings
    {       
        private List<RequisitionCheckBox> CheckedRequisitions = new List<RequisitionCheckBox>();

        public RequisitionsControl()
        {
            InitializeComponent();
            InitRequisitions();
        }

        /// <summary>
        /// Must run after InitializeComponent creates the boxes; it replaces the Requisition the
        /// designer gave SourceStructure.
        /// </summary>
        private void InitRequisitions()
        {
            SourceStructure.Requisition = Requisitions.SourceStructure;
            CheckedRequisitions.Add(Keywords);
            CheckedRequisitions.Add(Digest);
            CheckedRequisitions.Add(NamedEntities);
            CheckedRequisitions.Add(SourceStructure);
        }

        public void SetTextSettingsToView(TextProcessParams param)
        {
            foreach (RequisitionCheckBox item in CheckedRequisitions)
            {
                // A box is checked when any bit of its requisition is set in the mask.
                item.Checked = ((param.Requisitions & item.Requisition) != 0);
            }
            // A box already in its state raises no change, so the sub-controls follow here too.
            Keywords_CheckedChanged(this, EventArgs.Empty);
            Digest_CheckedChanged(this, EventArgs.Empty);
        }

        public void GetTextSettingsFromView(TextProcessParams param)
        {
            // Starting from Empty lets unchecked boxes clear their bits; with Keywords and Digest
            // checked the result is Keywords | Digest.
            param.Requisitions = Requisitions.Empty;
            foreach (RequisitionCheckBox item in CheckedRequisitions)
            {
                if (item.Checked)
                {
                    param.Requisitions |= item.Requisition;
                }
            }
        }

        private void Keywords_CheckedChanged(object sender, EventArgs e)
        {
            keywordsControl1.Enabled = Keywords.Checked;
        }

        private void Digest_CheckedChanged(object sender, EventArgs e)
        {
            digestSizeControl1.Enabled = Digest.Checked;            
        }
    }
}

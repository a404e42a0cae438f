using System.ComponentModel;
using System.Windows.Forms;

namespace Ralrilor.Digest.View
{
    public class RequisitionCheckBox : CheckBox
    {
        private IContainer components;
        private Requisitions requisition;

        /// <summary>
        /// Constructor
        /// </summary>
        public RequisitionCheckBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text"></param>
        /// <param name="requisition"></param>
        public RequisitionCheckBox(string text, Requisitions requisition)
        {
            Text = text;
            this.Requisition = requisition;
        }

        /// <summary>
        /// Contains Requisition binded to the checkbox
        /// </summary>
        public Requisitions Requisition
        {
            get
            {
                return requisition;
            }
            set
            {
                requisition = value;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

using System.ComponentModel;

namespace Ralrilor.Digest.View
{
    /// <summary>
    /// Summary description for TextProccessParamsDialog.
    /// </summary>
    public class TextProccessParamsDialog : System.ComponentModel.Component
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public TextProcessParams Parameters
        {
            get { return dialogForm.TextProcessParams; }
        }

        /// <summary>
        /// Initializes a new instance of TextProccessParamsDialog.
        /// </summary>
        public TextProccessParamsDialog()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }

        public TextProccessParamsDialog(System.ComponentModel.IContainer container)
        {

            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        TextProccessParamsForm dialogForm = new TextProccessParamsForm();

        public System.Windows.Forms.DialogResult ShowDialog()
        {          
            return dialogForm.ShowDialog();
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                dialogForm.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

    }
}

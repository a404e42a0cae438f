namespace Ralrilor.Digest.View.ToolBar
{
    partial class StateButton
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StateButton));
            this.caption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // caption
            // 
            resources.ApplyResources(this.caption, "caption");
            this.caption.BackColor = System.Drawing.Color.Transparent;
            this.caption.ForeColor = System.Drawing.Color.White;
            this.caption.Name = "caption";
            this.caption.MouseLeave += new System.EventHandler(this.StateButton_MouseLeave);
            this.caption.Click += new System.EventHandler(this.caption_Click);
            this.caption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseDown);
            this.caption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseMove);
            this.caption.MouseEnter += new System.EventHandler(this.StateButton_MouseEnter);
            this.caption.MouseHover += new System.EventHandler(this.StateButton_MouseHover);
            this.caption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseUp);
            // 
            // StateButton
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.caption);
            this.Name = "StateButton";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseMove);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseUp);
            this.MouseEnter += new System.EventHandler(this.StateButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.StateButton_MouseLeave);
            this.MouseHover += new System.EventHandler(this.StateButton_MouseHover);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.StateButton_MouseUp);
            this.EnabledChanged += new System.EventHandler(this.StateButton_EnabledChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label caption;
    }
}

namespace Ralrilor.Digest.View.ProccessParamsDialog
{
    partial class SettingsNavigator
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
            this.navigationListBox = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // navigationListBox
            // 
            this.navigationListBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.navigationListBox.FormattingEnabled = true;
            this.navigationListBox.IntegralHeight = false;
            this.navigationListBox.Location = new System.Drawing.Point(0, 0);
            this.navigationListBox.Name = "navigationListBox";
            this.navigationListBox.Size = new System.Drawing.Size(151, 414);
            this.navigationListBox.TabIndex = 0;
            this.navigationListBox.SelectedIndexChanged += new System.EventHandler(this.navigationListBox_SelectedIndexChanged);
            // 
            // SettingsNavigator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.navigationListBox);
            this.Name = "SettingsNavigator";
            this.Size = new System.Drawing.Size(573, 414);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox navigationListBox;
    }
}

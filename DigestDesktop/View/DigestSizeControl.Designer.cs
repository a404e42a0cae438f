namespace Ralrilor.Digest.View
{
    partial class DigestSizeControl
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
            this.components = new System.ComponentModel.Container();
            this.rbAbsoluteSize = new System.Windows.Forms.RadioButton();
            this.nudAbsoluteSize = new System.Windows.Forms.NumericUpDown();
            this.nudRelativeSize = new System.Windows.Forms.NumericUpDown();
            this.rbRelativeSize = new System.Windows.Forms.RadioButton();
            this.translationAgent = new Evmenex.Controls.TranslationAgent(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.nudAbsoluteSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRelativeSize)).BeginInit();
            this.SuspendLayout();
            // 
            // rbAbsoluteSize
            // 
            this.rbAbsoluteSize.AutoSize = true;
            this.rbAbsoluteSize.Location = new System.Drawing.Point(12, 43);
            this.rbAbsoluteSize.Name = "rbAbsoluteSize";
            this.rbAbsoluteSize.Size = new System.Drawing.Size(150, 17);
            this.rbAbsoluteSize.TabIndex = 3;
            this.rbAbsoluteSize.Text = "Absolute size in sentences";
            this.rbAbsoluteSize.UseVisualStyleBackColor = true;
            // 
            // nudAbsoluteSize
            // 
            this.nudAbsoluteSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudAbsoluteSize.Location = new System.Drawing.Point(168, 43);
            this.nudAbsoluteSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.nudAbsoluteSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAbsoluteSize.Name = "nudAbsoluteSize";
            this.nudAbsoluteSize.Size = new System.Drawing.Size(124, 20);
            this.nudAbsoluteSize.TabIndex = 4;
            this.nudAbsoluteSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // nudRelativeSize
            // 
            this.nudRelativeSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.nudRelativeSize.Location = new System.Drawing.Point(168, 7);
            this.nudRelativeSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudRelativeSize.Name = "nudRelativeSize";
            this.nudRelativeSize.Size = new System.Drawing.Size(124, 20);
            this.nudRelativeSize.TabIndex = 6;
            this.nudRelativeSize.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // rbRelativeSize
            // 
            this.rbRelativeSize.Checked = true;
            this.rbRelativeSize.Location = new System.Drawing.Point(12, -6);
            this.rbRelativeSize.Name = "rbRelativeSize";
            this.rbRelativeSize.Size = new System.Drawing.Size(150, 42);
            this.rbRelativeSize.TabIndex = 5;
            this.rbRelativeSize.TabStop = true;
            this.rbRelativeSize.Text = "Relative size in percent of source text (0...100 %)";
            this.rbRelativeSize.UseVisualStyleBackColor = true;
            // 
            // translationAgent
            // 
            this.translationAgent.ControlsHolder = this;
            // 
            // DigestSizeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.nudRelativeSize);
            this.Controls.Add(this.rbRelativeSize);
            this.Controls.Add(this.nudAbsoluteSize);
            this.Controls.Add(this.rbAbsoluteSize);
            this.Name = "DigestSizeControl";
            this.Size = new System.Drawing.Size(304, 73);
            ((System.ComponentModel.ISupportInitialize)(this.nudAbsoluteSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRelativeSize)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbAbsoluteSize;
        private System.Windows.Forms.NumericUpDown nudAbsoluteSize;
        private System.Windows.Forms.NumericUpDown nudRelativeSize;
        private System.Windows.Forms.RadioButton rbRelativeSize;
        private Evmenex.Controls.TranslationAgent translationAgent;
    }
}

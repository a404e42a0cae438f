namespace Ralrilor.Digest.Tabs
{
    partial class RibbonKeywordsControl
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

        private DevComponents.DotNetBar.Controls.CheckBoxX cbAutoKeywordsNumber;
        private DevComponents.DotNetBar.LabelX lKeywords;
        private DevComponents.Editors.IntegerInput nupKeywordsNumber;
        private DevComponents.DotNetBar.Controls.CheckBoxX cbExpressionDetect;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbAutoKeywordsNumber = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.lKeywords = new DevComponents.DotNetBar.LabelX();
            this.nupKeywordsNumber = new DevComponents.Editors.IntegerInput();
            this.cbExpressionDetect = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.nupKeywordsNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // cbAutoKeywordsNumber
            // 
            this.cbAutoKeywordsNumber.AutoSize = true;
            this.cbAutoKeywordsNumber.Location = new System.Drawing.Point(3, 7);
            this.cbAutoKeywordsNumber.Name = "cbAutoKeywordsNumber";
            this.cbAutoKeywordsNumber.Size = new System.Drawing.Size(210, 15);
            this.cbAutoKeywordsNumber.TabIndex = 0;
            this.cbAutoKeywordsNumber.Text = "Detect keywords number automatically";
            // 
            // lKeywords
            // 
            this.lKeywords.Location = new System.Drawing.Point(21, 26);
            this.lKeywords.Name = "lKeywords";
            this.lKeywords.Size = new System.Drawing.Size(98, 23);
            this.lKeywords.TabIndex = 1;
            this.lKeywords.Text = "Keywords number";
            this.lKeywords.TextAlignment = System.Drawing.StringAlignment.Center;
            // 
            // nupKeywordsNumber
            // 
            // 
            // 
            // 
            this.nupKeywordsNumber.BackgroundStyle.Class = "DateTimeInputBackground";
            this.nupKeywordsNumber.Location = new System.Drawing.Point(125, 26);
            this.nupKeywordsNumber.Name = "nupKeywordsNumber";
            this.nupKeywordsNumber.ShowUpDown = true;
            this.nupKeywordsNumber.Size = new System.Drawing.Size(80, 20);
            this.nupKeywordsNumber.TabIndex = 2;
            this.nupKeywordsNumber.Value = 10;
            // 
            // cbExpressionDetect
            // 
            this.cbExpressionDetect.AutoSize = true;
            this.cbExpressionDetect.Location = new System.Drawing.Point(0, 49);
            this.cbExpressionDetect.Name = "cbExpressionDetect";
            this.cbExpressionDetect.Size = new System.Drawing.Size(133, 15);
            this.cbExpressionDetect.TabIndex = 3;
            this.cbExpressionDetect.Text = "Detect set-expressions ";
            // 
            // RibbonKeywordsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.cbExpressionDetect);
            this.Controls.Add(this.nupKeywordsNumber);
            this.Controls.Add(this.lKeywords);
            this.Controls.Add(this.cbAutoKeywordsNumber);
            this.Name = "RibbonKeywordsControl";
            this.Size = new System.Drawing.Size(214, 74);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.RibbonKeywordsControl_MouseMove);
            this.MouseLeave += new System.EventHandler(this.RibbonKeywordsControl_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.nupKeywordsNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void RibbonKeywordsControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            this.BackColor = System.Drawing.Color.LightGray;
        }

        private void RibbonKeywordsControl_MouseLeave(object sender, System.EventArgs e)
        {
            this.BackColor = System.Drawing.Color.Transparent;
        }

        #endregion
    }
}

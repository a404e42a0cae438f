namespace Ralrilor.Digest
{
    partial class AboutForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lRalrilor;
        private System.Windows.Forms.Label lLanroRa;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label lBuild;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lRalrilor = new System.Windows.Forms.Label();
            this.lLanroRa = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.lBuild = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lRalrilor
            // 
            this.lRalrilor.BackColor = System.Drawing.Color.Transparent;
            this.lRalrilor.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lRalrilor.Location = new System.Drawing.Point(12, 194);
            this.lRalrilor.Name = "lRalrilor";
            this.lRalrilor.Size = new System.Drawing.Size(177, 65);
            this.lRalrilor.TabIndex = 0;
            this.lRalrilor.Click += new System.EventHandler(this.lRalrilor_Click);
            // 
            // lLanroRa
            // 
            this.lLanroRa.BackColor = System.Drawing.Color.Transparent;
            this.lLanroRa.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lLanroRa.Location = new System.Drawing.Point(12, 9);
            this.lLanroRa.Name = "lLanroRa";
            this.lLanroRa.Size = new System.Drawing.Size(265, 68);
            this.lLanroRa.TabIndex = 0;
            this.lLanroRa.Click += new System.EventHandler(this.lLanroRa_Click);
            // 
            // lBuild
            // 
            this.lBuild.AutoSize = true;
            this.lBuild.BackColor = System.Drawing.Color.Transparent;
            this.lBuild.Location = new System.Drawing.Point(12, 77);
            this.lBuild.Name = "lBuild";
            this.lBuild.Size = new System.Drawing.Size(36, 13);
            this.lBuild.TabIndex = 1;
            this.lBuild.Text = "Build: ";
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::Ralrilor.Digest.Properties.Resources.digest_desktop_splash_01_clear;
            this.ClientSize = new System.Drawing.Size(438, 266);
            this.ControlBox = false;
            this.Controls.Add(this.lBuild);
            this.Controls.Add(this.lLanroRa);
            this.Controls.Add(this.lRalrilor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.AboutForm_Load);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.AboutForm_MouseClick);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AboutForm_KeyPress);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

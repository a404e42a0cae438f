namespace Ralrilor.Digest
{
	partial class ActivationDlg
	{
		private System.ComponentModel.IContainer components = null;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivationDlg));
			this.lDaysLeft = new System.Windows.Forms.Label();
			this.lDaysLeftCounter = new System.Windows.Forms.Label();
			this.lLicText = new System.Windows.Forms.Label();
			this.tbLicNumber = new System.Windows.Forms.TextBox();
			this.lComputerCodeText = new System.Windows.Forms.Label();
			this.tbCompCode = new System.Windows.Forms.TextBox();
			this.lActivationCode = new System.Windows.Forms.Label();
			this.tbActivationCode = new System.Windows.Forms.TextBox();
			this.bGotoSite = new System.Windows.Forms.Button();
			this.bTryActivate = new System.Windows.Forms.Button();
			this.bClose = new System.Windows.Forms.Button();
			this.translationAgent1 = new Evmenex.Controls.TranslationAgent(this.components);
			this.SuspendLayout();
			// 
			// lDaysLeft
			// 
			this.lDaysLeft.AutoSize = true;
			this.lDaysLeft.Location = new System.Drawing.Point(41, 13);
			this.lDaysLeft.Name = "lDaysLeft";
			this.lDaysLeft.Size = new System.Drawing.Size(46, 13);
			this.lDaysLeft.TabIndex = 0;
			this.lDaysLeft.Text = "days left";
			// 
			// lDaysLeftCounter
			// 
			this.lDaysLeftCounter.AutoSize = true;
			this.lDaysLeftCounter.Location = new System.Drawing.Point(12, 13);
			this.lDaysLeftCounter.Name = "lDaysLeftCounter";
			this.lDaysLeftCounter.Size = new System.Drawing.Size(13, 13);
			this.lDaysLeftCounter.TabIndex = 1;
			this.lDaysLeftCounter.Text = "0";
			// 
			// lLicText
			// 
			this.lLicText.AutoSize = true;
			this.lLicText.Location = new System.Drawing.Point(12, 36);
			this.lLicText.Name = "lLicText";
			this.lLicText.Size = new System.Drawing.Size(85, 13);
			this.lLicText.TabIndex = 0;
			this.lLicText.Text = "License number:";
			// 
			// tbLicNumber
			// 
			this.tbLicNumber.Location = new System.Drawing.Point(15, 52);
			this.tbLicNumber.MaxLength = 256;
			this.tbLicNumber.Name = "tbLicNumber";
			this.tbLicNumber.Size = new System.Drawing.Size(279, 20);
			this.tbLicNumber.TabIndex = 0;
			// 
			// lComputerCodeText
			// 
			this.lComputerCodeText.AutoSize = true;
			this.lComputerCodeText.Location = new System.Drawing.Point(12, 75);
			this.lComputerCodeText.Name = "lComputerCodeText";
			this.lComputerCodeText.Size = new System.Drawing.Size(87, 13);
			this.lComputerCodeText.TabIndex = 0;
			this.lComputerCodeText.Text = "Installation code:";
			// 
			// tbCompCode
			// 
			this.tbCompCode.BackColor = System.Drawing.SystemColors.Window;
			this.tbCompCode.Location = new System.Drawing.Point(15, 91);
			this.tbCompCode.MaxLength = 256;
			this.tbCompCode.Name = "tbCompCode";
			this.tbCompCode.ReadOnly = true;
			this.tbCompCode.Size = new System.Drawing.Size(279, 20);
			this.tbCompCode.TabIndex = 1;
			// 
			// lActivationCode
			// 
			this.lActivationCode.AutoSize = true;
			this.lActivationCode.Location = new System.Drawing.Point(12, 114);
			this.lActivationCode.Name = "lActivationCode";
			this.lActivationCode.Size = new System.Drawing.Size(84, 13);
			this.lActivationCode.TabIndex = 0;
			this.lActivationCode.Text = "Activation code:";
			// 
			// tbActivationCode
			// 
			this.tbActivationCode.Location = new System.Drawing.Point(15, 130);
			this.tbActivationCode.MaxLength = 256;
			this.tbActivationCode.Name = "tbActivationCode";
			this.tbActivationCode.Size = new System.Drawing.Size(279, 20);
			this.tbActivationCode.TabIndex = 2;
			// 
			// bGotoSite
			// 
			this.bGotoSite.Location = new System.Drawing.Point(17, 156);
			this.bGotoSite.Name = "bGotoSite";
			this.bGotoSite.Size = new System.Drawing.Size(277, 23);
			this.bGotoSite.TabIndex = 3;
			this.bGotoSite.Text = "Get activation code on-line";
			this.bGotoSite.UseVisualStyleBackColor = true;
			this.bGotoSite.Click += new System.EventHandler(this.bGotoSite_Click);
			// 
			// bTryActivate
			// 
			this.bTryActivate.Location = new System.Drawing.Point(17, 185);
			this.bTryActivate.Name = "bTryActivate";
			this.bTryActivate.Size = new System.Drawing.Size(277, 23);
			this.bTryActivate.TabIndex = 4;
			this.bTryActivate.Text = "Activate";
			this.bTryActivate.UseVisualStyleBackColor = true;
			this.bTryActivate.Click += new System.EventHandler(this.bTryActivate_Click);
			// 
			// bClose
			// 
			this.bClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bClose.Location = new System.Drawing.Point(17, 214);
			this.bClose.Name = "bClose";
			this.bClose.Size = new System.Drawing.Size(277, 23);
			this.bClose.TabIndex = 5;
			this.bClose.Text = "Close (run trial mode)";
			this.bClose.UseVisualStyleBackColor = true;
			// 
			// translationAgent1
			// 
			this.translationAgent1.ControlsHolder = this;
			// 
			// ActivationDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.bClose;
			this.ClientSize = new System.Drawing.Size(306, 248);
			this.Controls.Add(this.bClose);
			this.Controls.Add(this.bTryActivate);
			this.Controls.Add(this.bGotoSite);
			this.Controls.Add(this.tbCompCode);
			this.Controls.Add(this.tbActivationCode);
			this.Controls.Add(this.tbLicNumber);
			this.Controls.Add(this.lComputerCodeText);
			this.Controls.Add(this.lActivationCode);
			this.Controls.Add(this.lDaysLeftCounter);
			this.Controls.Add(this.lLicText);
			this.Controls.Add(this.lDaysLeft);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivationDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Please, activate Digest.Desktop!";
			this.Load += new System.EventHandler(this.ActivationDlg_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lDaysLeft;
		private System.Windows.Forms.Label lDaysLeftCounter;
		private System.Windows.Forms.Label lLicText;
		private System.Windows.Forms.TextBox tbLicNumber;
		private System.Windows.Forms.Label lComputerCodeText;
		private System.Windows.Forms.TextBox tbCompCode;
		private System.Windows.Forms.Label lActivationCode;
		private System.Windows.Forms.TextBox tbActivationCode;
		private System.Windows.Forms.Button bGotoSite;
		private System.Windows.Forms.Button bTryActivate;
		private System.Windows.Forms.Button bClose;
		private Evmenex.Controls.TranslationAgent translationAgent1;
	}
}

namespace Ralrilor.Digest.View
{
    partial class UserProfileControl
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
            this.translationAgent = new Evmenex.Controls.TranslationAgent(this.components);
            this.templatesListBox = new System.Windows.Forms.ListBox();
            this.installButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.settingsBrowser1 = new Ralrilor.Digest.View.SettingsBrowser();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // translationAgent
            // 
            this.translationAgent.ControlsHolder = this;
            // 
            // templatesListBox
            // 
            this.templatesListBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.templatesListBox.FormattingEnabled = true;
            this.templatesListBox.Location = new System.Drawing.Point(3, 3);
            this.templatesListBox.Name = "templatesListBox";
            this.templatesListBox.Size = new System.Drawing.Size(122, 264);
            this.templatesListBox.TabIndex = 1;
            this.templatesListBox.SelectedIndexChanged += new System.EventHandler(this.templatesListBox_SelectedIndexChanged);
            // 
            // installButton
            // 
            this.installButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.installButton.Location = new System.Drawing.Point(7, 271);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(115, 23);
            this.installButton.TabIndex = 2;
            this.installButton.Text = "Install as current";
            this.installButton.UseVisualStyleBackColor = true;
            this.installButton.Click += new System.EventHandler(this.installButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.saveButton.Location = new System.Drawing.Point(7, 300);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(115, 23);
            this.saveButton.TabIndex = 3;
            this.saveButton.Text = "Save";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // renameButton
            // 
            this.renameButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.renameButton.Location = new System.Drawing.Point(7, 329);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(115, 23);
            this.renameButton.TabIndex = 4;
            this.renameButton.Text = "Rename";
            this.renameButton.UseVisualStyleBackColor = true;
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteButton.Location = new System.Drawing.Point(7, 358);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(115, 23);
            this.deleteButton.TabIndex = 5;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.templatesListBox);
            this.panel1.Controls.Add(this.deleteButton);
            this.panel1.Controls.Add(this.installButton);
            this.panel1.Controls.Add(this.saveButton);
            this.panel1.Controls.Add(this.renameButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(351, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(128, 384);
            this.panel1.TabIndex = 6;
            // 
            // settingsBrowser1
            // 
            this.settingsBrowser1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.settingsBrowser1.ChangeFontSizeForSelectedArea = false;
            this.settingsBrowser1.FontSize = 2;
            this.settingsBrowser1.FontStep = 1;
            this.settingsBrowser1.IsWebBrowserContextMenuEnabled = false;
            this.settingsBrowser1.Location = new System.Drawing.Point(3, 3);
            this.settingsBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.settingsBrowser1.Name = "settingsBrowser1";
            this.settingsBrowser1.Size = new System.Drawing.Size(345, 381);
            this.settingsBrowser1.TabIndex = 0;
            this.settingsBrowser1.WebBrowserShortcutsEnabled = false;
            this.settingsBrowser1.Zoom = 100;
            this.settingsBrowser1.ZoomStep = 10;
            // 
            // UserProfileControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.settingsBrowser1);
            this.Controls.Add(this.panel1);
            this.Name = "UserProfileControl";
            this.Size = new System.Drawing.Size(479, 384);
            this.VisibleChanged += new System.EventHandler(this.UserProfileControl_VisibleChanged);
            this.Load += new System.EventHandler(this.UserProfileControl_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private SettingsBrowser settingsBrowser1;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button renameButton;
        private System.Windows.Forms.Button saveButton;
        private Evmenex.Controls.TranslationAgent translationAgent;
        private System.Windows.Forms.ListBox templatesListBox;
        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.Panel panel1;

    }
}

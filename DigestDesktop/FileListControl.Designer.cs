namespace Ralrilor.Digest
{
    partial class FileListControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ColumnHeader fileColumn;
        private System.Windows.Forms.ImageList imageList1;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private DevComponents.DotNetBar.ContextMenuBar contextMenuBar1;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeMenuItem;
        private DevComponents.DotNetBar.Controls.ListViewEx fileList;
        private Evmenex.Controls.TranslationAgent translationAgent1;
        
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileListControl));
            this.fileList = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.fileColumn = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.contextMenuBar1 = new DevComponents.DotNetBar.ContextMenuBar();
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.translationAgent1 = new Evmenex.Controls.TranslationAgent(this.components);
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.contextMenuBar1)).BeginInit();
            this.contextMenuBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileList
            // 
            this.fileList.AutoArrange = false;
            // 
            // 
            // 
            this.fileList.Border.Class = "ListViewBorder";
            this.fileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileColumn});
            this.fileList.ContextMenuStrip = this.contextMenuStrip1;
            this.fileList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fileList.FullRowSelect = true;
            this.fileList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.fileList.Location = new System.Drawing.Point(0, 0);
            this.fileList.Name = "fileList";
            this.fileList.ShowItemToolTips = true;
            this.fileList.Size = new System.Drawing.Size(639, 393);
            this.fileList.SmallImageList = this.imageList1;
            this.superTooltip1.SetSuperTooltip(this.fileList, new DevComponents.DotNetBar.SuperTooltipInfo("File path", "", "", null, null, DevComponents.DotNetBar.eTooltipColor.Yellow));
            this.fileList.TabIndex = 1;
            this.fileList.UseCompatibleStateImageBehavior = false;
            this.fileList.View = System.Windows.Forms.View.Details;
            this.fileList.DoubleClick += new System.EventHandler(this.fileList_DoubleClick);
            this.fileList.SelectedIndexChanged += new System.EventHandler(this.fileList_SelectedIndexChanged);
            this.fileList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fileList_KeyDown);
            // 
            // fileColumn
            // 
            this.fileColumn.Text = "Name";
            this.fileColumn.Width = 244;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(192, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Name = "removeMenuItem";
            this.removeMenuItem.Size = new System.Drawing.Size(191, 22);
            this.removeMenuItem.Text = "Remove selected source";
            this.removeMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "EC.ico");
            this.imageList1.Images.SetKeyName(1, "FLGAUSTA.ICO");
            this.imageList1.Images.SetKeyName(2, "FLGBELG.ICO");
            this.imageList1.Images.SetKeyName(3, "FLGCYPR.ico");
            this.imageList1.Images.SetKeyName(4, "FLGCZECH.ico");
            this.imageList1.Images.SetKeyName(5, "FLGDEN.ICO");
            this.imageList1.Images.SetKeyName(6, "FLGEST.ico");
            this.imageList1.Images.SetKeyName(7, "FLGFIN.ICO");
            this.imageList1.Images.SetKeyName(8, "FLGFRAN.ICO");
            this.imageList1.Images.SetKeyName(9, "FLGGERM.ICO");
            this.imageList1.Images.SetKeyName(10, "FLGGREEC.ico");
            this.imageList1.Images.SetKeyName(11, "FLGHUNG.ico");
            this.imageList1.Images.SetKeyName(12, "FLGIREL.ICO");
            this.imageList1.Images.SetKeyName(13, "FLGITALY.ICO");
            this.imageList1.Images.SetKeyName(14, "FLGLATV.ico");
            this.imageList1.Images.SetKeyName(15, "FLGLITH.ico");
            this.imageList1.Images.SetKeyName(16, "FLGLUX.ICO");
            this.imageList1.Images.SetKeyName(17, "FLGMALTA.ico");
            this.imageList1.Images.SetKeyName(18, "FLGNETH.ICO");
            this.imageList1.Images.SetKeyName(19, "FLGPOL.ico");
            this.imageList1.Images.SetKeyName(20, "FLGPORT.ICO");
            this.imageList1.Images.SetKeyName(21, "FLGSLK.ico");
            this.imageList1.Images.SetKeyName(22, "FLGSLO.ico");
            this.imageList1.Images.SetKeyName(23, "FLGSPAIN.ICO");
            this.imageList1.Images.SetKeyName(24, "FLGSWED.ICO");
            this.imageList1.Images.SetKeyName(25, "FLGUK.ICO");
            // 
            // superTooltip1
            // 
            this.superTooltip1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
            // 
            // contextMenuBar1
            // 
            this.contextMenuBar1.Controls.Add(this.buttonX1);
            this.contextMenuBar1.Location = new System.Drawing.Point(62, 24);
            this.contextMenuBar1.Name = "contextMenuBar1";
            this.contextMenuBar1.Size = new System.Drawing.Size(112, 25);
            this.contextMenuBar1.Stretch = true;
            this.contextMenuBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.contextMenuBar1.TabIndex = 2;
            this.contextMenuBar1.TabStop = false;
            this.contextMenuBar1.Text = "contextMenuBar1";
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonX1.Location = new System.Drawing.Point(0, 0);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Shortcuts.Add(DevComponents.DotNetBar.eShortcut.Del);
            this.buttonX1.Size = new System.Drawing.Size(112, 25);
            this.buttonX1.TabIndex = 0;
            this.buttonX1.Text = "Remove source";
            this.buttonX1.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Right;
            this.buttonX1.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // translationAgent1
            // 
            this.translationAgent1.ControlsHolder = null;
            this.translationAgent1.LanguageChanged += new System.EventHandler(this.translationAgent1_LanguageChanged);
            // 
            // FileListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.contextMenuBar1);
            this.Controls.Add(this.fileList);
            this.Name = "FileListControl";
            this.Size = new System.Drawing.Size(639, 393);
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.contextMenuBar1)).EndInit();
            this.contextMenuBar1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

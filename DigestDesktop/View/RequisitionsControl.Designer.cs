namespace Ralrilor.Digest.View
{
    partial class RequisitionsControl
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
            this.NamedEntities = new Ralrilor.Digest.View.RequisitionCheckBox();
            this.SourceStructure = new Ralrilor.Digest.View.RequisitionCheckBox();
            this.digestSizeControl1 = new Ralrilor.Digest.View.DigestSizeControl();
            this.Digest = new Ralrilor.Digest.View.RequisitionCheckBox();
            this.Keywords = new Ralrilor.Digest.View.RequisitionCheckBox();
            this.keywordsControl1 = new Ralrilor.Digest.Tabs.RibbonKeywordsControl();
            groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox2 = new System.Windows.Forms.GroupBox();
            groupBox3 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this.Keywords);
            groupBox1.Controls.Add(this.keywordsControl1);
            groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox1.Location = new System.Drawing.Point(0, 0);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(289, 126);
            groupBox1.TabIndex = 7;
            groupBox1.TabStop = false;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(this.digestSizeControl1);
            groupBox2.Controls.Add(this.Digest);
            groupBox2.Dock = System.Windows.Forms.DockStyle.Top;
            groupBox2.Location = new System.Drawing.Point(0, 126);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(289, 124);
            groupBox2.TabIndex = 8;
            groupBox2.TabStop = false;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(this.NamedEntities);
            groupBox3.Controls.Add(this.SourceStructure);
            groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBox3.Location = new System.Drawing.Point(0, 250);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new System.Drawing.Size(289, 115);
            groupBox3.TabIndex = 9;
            groupBox3.TabStop = false;
            // 
            // translationAgent
            // 
            this.translationAgent.ControlsHolder = this;
            // 
            // NamedEntities
            // 
            this.NamedEntities.AutoSize = true;
            this.NamedEntities.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.NamedEntities.Location = new System.Drawing.Point(16, 24);
            this.NamedEntities.Name = "NamedEntities";
            this.NamedEntities.Requisition = Ralrilor.Digest.Requisitions.NamedEntities;
            this.NamedEntities.Size = new System.Drawing.Size(96, 17);
            this.NamedEntities.TabIndex = 3;
            this.NamedEntities.Text = "Named entities";
            this.NamedEntities.UseVisualStyleBackColor = true;
            // 
            // SourceStructure
            // 
            this.SourceStructure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SourceStructure.AutoSize = true;
            this.SourceStructure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.SourceStructure.Location = new System.Drawing.Point(146, 24);
            this.SourceStructure.Name = "SourceStructure";
            this.SourceStructure.Requisition = Ralrilor.Digest.Requisitions.Source;
            this.SourceStructure.Size = new System.Drawing.Size(115, 17);
            this.SourceStructure.TabIndex = 4;
            this.SourceStructure.Text = "Source + Structure";
            this.SourceStructure.UseVisualStyleBackColor = true;
            // 
            // digestSizeControl1
            // 
            this.digestSizeControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.digestSizeControl1.Location = new System.Drawing.Point(25, 42);
            this.digestSizeControl1.Name = "digestSizeControl1";
            this.digestSizeControl1.Size = new System.Drawing.Size(247, 70);
            this.digestSizeControl1.TabIndex = 6;
            // 
            // Digest
            // 
            this.Digest.AutoSize = true;
            this.Digest.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Digest.Location = new System.Drawing.Point(16, 19);
            this.Digest.Name = "Digest";
            this.Digest.Requisition = Ralrilor.Digest.Requisitions.Digest;
            this.Digest.Size = new System.Drawing.Size(56, 17);
            this.Digest.TabIndex = 2;
            this.Digest.Text = "Digest";
            this.Digest.UseVisualStyleBackColor = true;
            this.Digest.CheckedChanged += new System.EventHandler(this.Digest_CheckedChanged);
            // 
            // Keywords
            // 
            this.Keywords.AutoSize = true;
            this.Keywords.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Keywords.Location = new System.Drawing.Point(16, 19);
            this.Keywords.Name = "Keywords";
            this.Keywords.Requisition = Ralrilor.Digest.Requisitions.Keywords;
            this.Keywords.Size = new System.Drawing.Size(72, 17);
            this.Keywords.TabIndex = 1;
            this.Keywords.Text = "Keywords";
            this.Keywords.UseVisualStyleBackColor = true;
            this.Keywords.CheckedChanged += new System.EventHandler(this.Keywords_CheckedChanged);
            // 
            // keywordsControl1
            // 
            this.keywordsControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.keywordsControl1.Location = new System.Drawing.Point(28, 42);
            this.keywordsControl1.Name = "keywordsControl1";
            this.keywordsControl1.Size = new System.Drawing.Size(244, 77);
            this.keywordsControl1.TabIndex = 5;
            // 
            // RequisitionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(groupBox3);
            this.Controls.Add(groupBox2);
            this.Controls.Add(groupBox1);
            this.Name = "RequisitionsControl";
            this.Size = new System.Drawing.Size(289, 365);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private RequisitionCheckBox Keywords;
        private RequisitionCheckBox Digest;
        private RequisitionCheckBox NamedEntities;
        private RequisitionCheckBox SourceStructure;
        private Ralrilor.Digest.Tabs.RibbonKeywordsControl keywordsControl1;
        private DigestSizeControl digestSizeControl1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private Evmenex.Controls.TranslationAgent translationAgent;
    }
}

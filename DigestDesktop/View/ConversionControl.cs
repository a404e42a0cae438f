/*
 * User control for the two preprocessing flags and the PDF conversion scenario in
 * TextProcessParams. The constructor builds the designer controls, then tags each of the four
 * radio buttons with its OcrConverterSelectionParams value and collects them in scenarios.
 * SetTextSettingsToView and GetTextSettingsFromView copy the check boxes directly and map the
 * scenario through those tags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Ralrilor.Digest.View
{
    public class ConversionControl : System.Windows.Forms.UserControl, ITextSettings
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox preprocessingGroupBox;
        private System.Windows.Forms.CheckBox normalizationCheckBox;
        private System.Windows.Forms.CheckBox dosformatingCheckBox;
        private System.Windows.Forms.GroupBox pdfScenarioGroupBox;
        private System.Windows.Forms.RadioButton ocrOnly;
        private System.Windows.Forms.RadioButton ocrPreffered;
        private System.Windows.Forms.RadioButton vectorOnly;
        private System.Windows.Forms.RadioButton vectorPreffered;
        private System.Windows.Forms.Label ocrPrefferedInfo;
        private System.Windows.Forms.Label vectorPrefferedInfo;
        private System.Windows.Forms.Label ocrOnlyInfo;
        private System.Windows.Forms.Label vectorOnlyInfo;
        private Evmenex.Controls.TranslationAgent translationAgent;

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.preprocessingGroupBox = new System.Windows.Forms.GroupBox();
            this.dosformatingCheckBox = new System.Windows.Forms.CheckBox();
            this.normalizationCheckBox = new System.Windows.Forms.CheckBox();
            this.pdfScenarioGroupBox = new System.Windows.Forms.GroupBox();
            this.ocrOnlyInfo = new System.Windows.Forms.Label();
            this.vectorOnlyInfo = new System.Windows.Forms.Label();
            this.ocrPrefferedInfo = new System.Windows.Forms.Label();
            this.vectorPrefferedInfo = new System.Windows.Forms.Label();
            this.ocrOnly = new System.Windows.Forms.RadioButton();
            this.ocrPreffered = new System.Windows.Forms.RadioButton();
            this.vectorOnly = new System.Windows.Forms.RadioButton();
            this.vectorPreffered = new System.Windows.Forms.RadioButton();
            this.translationAgent = new Evmenex.Controls.TranslationAgent(this.components);
            this.preprocessingGroupBox.SuspendLayout();
            this.pdfScenarioGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // preprocessingGroupBox
            // 
            this.preprocessingGroupBox.Controls.Add(this.dosformatingCheckBox);
            this.preprocessingGroupBox.Controls.Add(this.normalizationCheckBox);
            this.preprocessingGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.preprocessingGroupBox.Location = new System.Drawing.Point(0, 0);
            this.preprocessingGroupBox.Name = "preprocessingGroupBox";
            this.preprocessingGroupBox.Size = new System.Drawing.Size(290, 100);
            this.preprocessingGroupBox.TabIndex = 0;
            this.preprocessingGroupBox.TabStop = false;
            this.preprocessingGroupBox.Text = "Preprocessing";
            // 
            // dosformatingCheckBox
            // 
            this.dosformatingCheckBox.AutoSize = true;
            this.dosformatingCheckBox.Checked = true;
            this.dosformatingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.dosformatingCheckBox.Location = new System.Drawing.Point(17, 63);
            this.dosformatingCheckBox.Name = "dosformatingCheckBox";
            this.dosformatingCheckBox.Size = new System.Drawing.Size(141, 17);
            this.dosformatingCheckBox.TabIndex = 1;
            this.dosformatingCheckBox.Text = "Remove DOS- formating";
            this.dosformatingCheckBox.UseVisualStyleBackColor = true;
            // 
            // normalizationCheckBox
            // 
            this.normalizationCheckBox.AutoSize = true;
            this.normalizationCheckBox.Checked = true;
            this.normalizationCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.normalizationCheckBox.Location = new System.Drawing.Point(17, 30);
            this.normalizationCheckBox.Name = "normalizationCheckBox";
            this.normalizationCheckBox.Size = new System.Drawing.Size(152, 17);
            this.normalizationCheckBox.TabIndex = 0;
            this.normalizationCheckBox.Text = "Use Unicode normalization";
            this.normalizationCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.normalizationCheckBox.UseVisualStyleBackColor = true;
            // 
            // pdfScenarioGroupBox
            // 
            this.pdfScenarioGroupBox.Controls.Add(this.ocrOnlyInfo);
            this.pdfScenarioGroupBox.Controls.Add(this.vectorOnlyInfo);
            this.pdfScenarioGroupBox.Controls.Add(this.ocrPrefferedInfo);
            this.pdfScenarioGroupBox.Controls.Add(this.vectorPrefferedInfo);
            this.pdfScenarioGroupBox.Controls.Add(this.ocrOnly);
            this.pdfScenarioGroupBox.Controls.Add(this.ocrPreffered);
            this.pdfScenarioGroupBox.Controls.Add(this.vectorOnly);
            this.pdfScenarioGroupBox.Controls.Add(this.vectorPreffered);
            this.pdfScenarioGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pdfScenarioGroupBox.Location = new System.Drawing.Point(0, 100);
            this.pdfScenarioGroupBox.Name = "pdfScenarioGroupBox";
            this.pdfScenarioGroupBox.Size = new System.Drawing.Size(290, 217);
            this.pdfScenarioGroupBox.TabIndex = 1;
            this.pdfScenarioGroupBox.TabStop = false;
            this.pdfScenarioGroupBox.Text = "PDF scenario ";
            // 
            // ocrOnlyInfo
            // 
            this.ocrOnlyInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ocrOnlyInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ocrOnlyInfo.Location = new System.Drawing.Point(179, 165);
            this.ocrOnlyInfo.Name = "ocrOnlyInfo";
            this.ocrOnlyInfo.Size = new System.Drawing.Size(105, 32);
            this.ocrOnlyInfo.TabIndex = 7;
            this.ocrOnlyInfo.Text = "Try to use OCR converter only.";
            this.ocrOnlyInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // vectorOnlyInfo
            // 
            this.vectorOnlyInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vectorOnlyInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.vectorOnlyInfo.Location = new System.Drawing.Point(172, 61);
            this.vectorOnlyInfo.Name = "vectorOnlyInfo";
            this.vectorOnlyInfo.Size = new System.Drawing.Size(112, 52);
            this.vectorOnlyInfo.TabIndex = 6;
            this.vectorOnlyInfo.Text = "Try to use vector converter only.";
            this.vectorOnlyInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ocrPrefferedInfo
            // 
            this.ocrPrefferedInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ocrPrefferedInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ocrPrefferedInfo.Location = new System.Drawing.Point(179, 113);
            this.ocrPrefferedInfo.Name = "ocrPrefferedInfo";
            this.ocrPrefferedInfo.Size = new System.Drawing.Size(105, 52);
            this.ocrPrefferedInfo.TabIndex = 5;
            this.ocrPrefferedInfo.Text = "Try to use OCR converter, if absent, use vector.";
            this.ocrPrefferedInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // vectorPrefferedInfo
            // 
            this.vectorPrefferedInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vectorPrefferedInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.vectorPrefferedInfo.Location = new System.Drawing.Point(179, 14);
            this.vectorPrefferedInfo.Name = "vectorPrefferedInfo";
            this.vectorPrefferedInfo.Size = new System.Drawing.Size(105, 58);
            this.vectorPrefferedInfo.TabIndex = 4;
            this.vectorPrefferedInfo.Text = "Try to use vector converter, if absent, use OCR.";
            this.vectorPrefferedInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ocrOnly
            // 
            this.ocrOnly.AutoSize = true;
            this.ocrOnly.Location = new System.Drawing.Point(17, 180);
            this.ocrOnly.Name = "ocrOnly";
            this.ocrOnly.Size = new System.Drawing.Size(70, 17);
            this.ocrOnly.TabIndex = 3;
            this.ocrOnly.Text = "OCR only";
            this.ocrOnly.UseVisualStyleBackColor = true;
            // 
            // ocrPreffered
            // 
            this.ocrPreffered.AutoSize = true;
            this.ocrPreffered.Location = new System.Drawing.Point(17, 128);
            this.ocrPreffered.Name = "ocrPreffered";
            this.ocrPreffered.Size = new System.Drawing.Size(93, 17);
            this.ocrPreffered.TabIndex = 2;
            this.ocrPreffered.Text = "OCR preffered";
            this.ocrPreffered.UseVisualStyleBackColor = true;
            // 
            // vectorOnly
            // 
            this.vectorOnly.AutoSize = true;
            this.vectorOnly.Location = new System.Drawing.Point(17, 79);
            this.vectorOnly.Name = "vectorOnly";
            this.vectorOnly.Size = new System.Drawing.Size(78, 17);
            this.vectorOnly.TabIndex = 1;
            this.vectorOnly.Text = "Vector only";
            this.vectorOnly.UseVisualStyleBackColor = true;
            // 
            // vectorPreffered
            // 
            this.vectorPreffered.AutoSize = true;
            this.vectorPreffered.Checked = true;
            this.vectorPreffered.Location = new System.Drawing.Point(17, 29);
            this.vectorPreffered.Name = "vectorPreffered";
            this.vectorPreffered.Size = new System.Drawing.Size(98, 17);
            this.vectorPreffered.TabIndex = 0;
            this.vectorPreffered.TabStop = true;
            this.vectorPreffered.Text = "Vector preffred ";
            this.vectorPreffered.UseVisualStyleBackColor = true;
            // 
            // translationAgent
            // 
            this.translationAgent.ControlsHolder = this;
            // 
            // ConversionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pdfScenarioGroupBox);
            this.Controls.Add(this.preprocessingGroupBox);
            this.Name = "ConversionControl";
            this.Size = new System.Drawing.Size(290, 317);
            this.preprocessingGroupBox.ResumeLayout(false);
            this.preprocessingGroupBox.PerformLayout();
            this.pdfScenarioGroupBox.ResumeLayout(false);
            this.pdfScenarioGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        
        /// <summary>
        /// Radio buttons in lookup order, each Tag holding its enum value; empty until
        /// FormConversionScenarios runs.
        /// </summary>
        private List<RadioButton> scenarios = new List<RadioButton>();

        public ConversionControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the buttons this call tags.
            FormConversionScenarios();
        }

        public void SetTextSettingsToView(TextProcessParams param)
        {
            normalizationCheckBox.Checked = param.PreprocessUnicodeNormalize;
            dosformatingCheckBox.Checked = param.PreprocessDosFormatting;
            SetScenario(param.Ocr);
        }

        public void GetTextSettingsFromView(TextProcessParams param)
        {
            param.PreprocessUnicodeNormalize = normalizationCheckBox.Checked;
            param.PreprocessDosFormatting = dosformatingCheckBox.Checked;
            param.Ocr = GetScenario();
        }

        

        /// <summary>
        /// Pairs each button with its enum value through Tag; the add order sets which button is
        /// tested first in both lookups.
        /// </summary>
        private void FormConversionScenarios()
        {
            vectorPreffered.Tag = TextProcessParams.OcrConverterSelectionParams.self;
            scenarios.Add(vectorPreffered);
            ocrPreffered.Tag = TextProcessParams.OcrConverterSelectionParams.ocr_selected_last;
            scenarios.Add(ocrPreffered);
            vectorOnly.Tag = TextProcessParams.OcrConverterSelectionParams.self_forced;
            scenarios.Add(vectorOnly);
            ocrOnly.Tag = TextProcessParams.OcrConverterSelectionParams.ocr_forced;
            scenarios.Add(ocrOnly);
        }

        /// <summary>
        /// Checks the first button whose tag equals scenario, and the other buttons in the same
        /// group box clear themselves. If no tag matches, the current choice stays as it is.
        /// </summary>
        private void SetScenario(TextProcessParams.OcrConverterSelectionParams scenario)
        {
            foreach (RadioButton button in scenarios)
            {
                if ((TextProcessParams.OcrConverterSelectionParams)button.Tag == scenario)
                { button.Checked = true; break; }
            }
        }
 
        /// <summary>
        /// Returns the tag of the first checked button in list order. The designer checks vector
        /// preferred at start, but this throws if no button is checked.
        /// </summary>
        private TextProcessParams.OcrConverterSelectionParams GetScenario()
        {
            foreach (RadioButton button in scenarios)
            {
                if (button.Checked)
                    return (TextProcessParams.OcrConverterSelectionParams)button.Tag; 
            }
            throw new Exception("Uncheked scenario");
        }
    }
}

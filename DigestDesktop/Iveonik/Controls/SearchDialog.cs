/*
 * Find dialog that passes the search text and the direction, whole-word and case options to an
 * ISearchableBrowser and shows a notice when the browser returns false. The last search text is
 * stored in a static field when a dialog is disposed and restored into the next one. Translation
 * fills the message and caption at construction and again on language change.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Iveonik.Controls
{
    public class SearchDialog : Form
    {
        /// <summary>
        /// Receives every Find Next request, and nothing here checks it for null.
        /// </summary>
        readonly ISearchableBrowser _browser;
        /// <summary>
        /// Static, so the text survives between dialog instances: saved on Disposed, restored in
        /// the constructor.
        /// </summary>
        static string _lastSearchText = null;

        /// <summary>
        /// Passed to GetString as the fallback and then overwritten with the result, so it holds
        /// the latest translation for every later dialog.
        /// </summary>
        static string _message = "Finished searching in document.";
        static string _windowCaption = "Find";
        static string _section = "Iveonik.Controls.SearchDialog";

        private CheckBox matchCase;
        private CheckBox matchWholeWord;
        private GroupBox directionGroupBox;
        private RadioButton downButton;
        private RadioButton upButton;
        private Button cancelButton;
        private Button findButton;
        private TextBox searchString;
        private Label labelFindWhat;
        private Evmenex.Controls.TranslationAgent translationAgent1;
        private System.ComponentModel.IContainer components;

        public SearchDialog(ISearchableBrowser browser)
        {
            _browser = browser;
            InitializeComponent();
            // Down is the starting direction, so Search gets true for the direction until the user
            // picks Up.
            downButton.Checked = true;
            searchString.Text = _lastSearchText;
            Translate();
            // On first use _lastSearchText is null and the TextBox then reports an empty string, so
            // Find starts disabled.
            findButton.Enabled = searchString.Text.Length > 0;

            // TextChanged is hooked only after Text has been restored, so the restore does not run
            // the handler; the line above sets the Find button's state by hand instead.
            this.Disposed += new EventHandler(SearchDialog_Disposed);
            searchString.TextChanged += new EventHandler(searchString_TextChanged);
        }

        void searchString_TextChanged(object sender, EventArgs e)
        {
            findButton.Enabled = searchString.Text.Length > 0;
        }

        void SearchDialog_Disposed(object sender, EventArgs e)
        {
            _lastSearchText = searchString.Text;
        }

        private void findButton_Click(object sender, EventArgs e)
        {
            // Arguments go in this order: text, downward, whole word, match case. A true result
            // shows nothing, and the dialog stays open for the next search.
            if (!_browser.Search(searchString.Text, downButton.Checked, matchWholeWord.Checked, matchCase.Checked))
            {
                // Only the message is translated; the caption is a fixed string.
                MessageBox.Show(this, _message, "Digest", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Translate()
        {
            // Replaces the static text, so later dialogs start from the translated value; it runs
            // again whenever the language changes.
            _message = Evmenex.Controls.TranslationManager.GetString(_section, "_message", _message);
            // The caption always starts from the field's initial value, because _windowCaption is
            // never reassigned, unlike _message.
            this.Text = Evmenex.Controls.TranslationManager.GetString(_section, "_windowCaption", _windowCaption);   
        }

        private void translationAgent1_LanguageChanged(object sender, EventArgs e)
        {
            Translate();
        }

        /// <summary>
        /// Find Next is the AcceptButton, so Enter clicks it, and Cancel is the CancelButton, so
        /// Escape clicks it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.matchCase = new System.Windows.Forms.CheckBox();
            this.matchWholeWord = new System.Windows.Forms.CheckBox();
            this.directionGroupBox = new System.Windows.Forms.GroupBox();
            this.downButton = new System.Windows.Forms.RadioButton();
            this.upButton = new System.Windows.Forms.RadioButton();
            this.cancelButton = new System.Windows.Forms.Button();
            this.findButton = new System.Windows.Forms.Button();
            this.searchString = new System.Windows.Forms.TextBox();
            this.labelFindWhat = new System.Windows.Forms.Label();
            this.translationAgent1 = new Evmenex.Controls.TranslationAgent(this.components);
            this.directionGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // matchCase
            // 
            this.matchCase.AutoSize = true;
            this.matchCase.Location = new System.Drawing.Point(14, 77);
            this.matchCase.Name = "matchCase";
            this.matchCase.Size = new System.Drawing.Size(82, 17);
            this.matchCase.TabIndex = 13;
            this.matchCase.Text = "Match &case";
            this.matchCase.UseVisualStyleBackColor = true;
            // 
            // matchWholeWord
            // 
            this.matchWholeWord.AutoSize = true;
            this.matchWholeWord.Location = new System.Drawing.Point(14, 49);
            this.matchWholeWord.Name = "matchWholeWord";
            this.matchWholeWord.Size = new System.Drawing.Size(135, 17);
            this.matchWholeWord.TabIndex = 12;
            this.matchWholeWord.Text = "Match &whole word only";
            this.matchWholeWord.UseVisualStyleBackColor = true;
            // 
            // directionGroupBox
            // 
            this.directionGroupBox.Controls.Add(this.downButton);
            this.directionGroupBox.Controls.Add(this.upButton);
            this.directionGroupBox.Location = new System.Drawing.Point(205, 40);
            this.directionGroupBox.Name = "directionGroupBox";
            this.directionGroupBox.Size = new System.Drawing.Size(127, 57);
            this.directionGroupBox.TabIndex = 11;
            this.directionGroupBox.TabStop = false;
            this.directionGroupBox.Text = "Direction";
            // 
            // downButton
            // 
            this.downButton.AutoSize = true;
            this.downButton.Location = new System.Drawing.Point(6, 33);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(53, 17);
            this.downButton.TabIndex = 1;
            this.downButton.TabStop = true;
            this.downButton.Text = "&Down";
            this.downButton.UseVisualStyleBackColor = true;
            // 
            // upButton
            // 
            this.upButton.AutoSize = true;
            this.upButton.Location = new System.Drawing.Point(6, 15);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(39, 17);
            this.upButton.TabIndex = 0;
            this.upButton.TabStop = true;
            this.upButton.Text = "&Up";
            this.upButton.UseVisualStyleBackColor = true;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(338, 40);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // findButton
            // 
            this.findButton.Location = new System.Drawing.Point(338, 11);
            this.findButton.Name = "findButton";
            this.findButton.Size = new System.Drawing.Size(75, 23);
            this.findButton.TabIndex = 9;
            this.findButton.Text = "&Find Next";
            this.findButton.UseVisualStyleBackColor = true;
            this.findButton.Click += new System.EventHandler(this.findButton_Click);
            // 
            // searchString
            // 
            this.searchString.Location = new System.Drawing.Point(92, 14);
            this.searchString.Name = "searchString";
            this.searchString.Size = new System.Drawing.Size(240, 20);
            this.searchString.TabIndex = 8;
            // 
            // labelFindWhat
            // 
            this.labelFindWhat.AutoSize = true;
            this.labelFindWhat.Location = new System.Drawing.Point(11, 18);
            this.labelFindWhat.Name = "labelFindWhat";
            this.labelFindWhat.Size = new System.Drawing.Size(59, 13);
            this.labelFindWhat.TabIndex = 7;
            this.labelFindWhat.Text = "Fi&nd What:";
            // 
            // translationAgent1
            // 
            this.translationAgent1.ControlsHolder = this;
            this.translationAgent1.LanguageChanged += new System.EventHandler(this.translationAgent1_LanguageChanged);
            // 
            // SearchDialog
            // 
            this.AcceptButton = this.findButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(414, 105);
            this.Controls.Add(this.matchCase);
            this.Controls.Add(this.matchWholeWord);
            this.Controls.Add(this.directionGroupBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.findButton);
            this.Controls.Add(this.searchString);
            this.Controls.Add(this.labelFindWhat);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SearchDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Find ";
            this.TopMost = true;
            this.directionGroupBox.ResumeLayout(false);
            this.directionGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

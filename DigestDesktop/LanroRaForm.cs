/*
 * Reads the chosen sources into text segments and checks the serialized request size against the
 * processor's maximum. It then starts asynchronous processing and shows this borderless progress
 * form modally. The file overload of ShowDialog builds the segments, with a retry loop per file,
 * and passes them to the segments overload. That overload runs CheckCorrectSize, calls
 * BeginProcessText, then blocks in ShowDialog(owner). Progress events update the label and bar,
 * and ProcessingEndAsync closes the form, which ends the modal call. The outcome is then read
 * through TextProcessingResult.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Ralrilor.Digest.Properties;
using System.Drawing;

namespace Ralrilor.Digest
{
    public class LanroRaForm : Form, ITextProcessingDialog
    {
        protected IDigestProcessorAsync _DigestProcessorAsync;

        /// <summary>
        /// Reads through to the processor's LastProcessingResult, so it is meaningful only after
        /// processing has ended.
        /// </summary>
        public TextProcessingResult TextProcessingResult => DigestProcessorAsync.LastProcessingResult;

        public IDigestProcessorAsync DigestProcessorAsync
        {
            get { return _DigestProcessorAsync; }
            set { _DigestProcessorAsync = value; }
        }

        private Assembly _currentAssembly;

        /// <summary>
        /// Subscribes to the processor's events at once, so the processor passed in must not be
        /// null.
        /// </summary>
        public LanroRaForm(IDigestProcessorAsync digestProcessorAsync, Assembly assembly)
        {
            InitializeComponent();

            _currentAssembly = assembly;
            DigestProcessorAsync = digestProcessorAsync;
            DigestProcessorAsync.ProcessingProgressAsync += singleDigestProcessorAsync_ProcessingProgressAsync;
            DigestProcessorAsync.ProcessingEndAsync += singleDigestProcessorAsync_ProcessingEndAsync;
        }

        /// <summary>
        /// Closing here ends the modal ShowDialog(owner) call in the segments overload.
        /// </summary>
        private void singleDigestProcessorAsync_ProcessingEndAsync(object sender, DigestProgressArgs args)
        {
            Close();
        }

        private void singleDigestProcessorAsync_ProcessingProgressAsync(object sender, DigestProgressArgs args)
        {
            inProgressLabel.Text = args.Stage;
            // Done is scaled by 100, so a Done of 0.42 sets the bar to 42.
            progressBarX.Value = (int)(args.Done * 100);
        }

        /// <summary>
        /// File items become binary segments and clipboard items become plain-text segments named
        /// by their View. A user choice can end the method early with Abort or Cancel. Otherwise it
        /// returns whatever the segments overload returns.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, IEnumerable<BaseSourceItem> files, TextProcessParams textProcessingParams)
        {
            List<TextSegment> segments = new List<TextSegment>();
            foreach (BaseSourceItem item in files)
            {
                if (item is FileItem)
                {
                    var cycle = true;
                    // Repeats the read of one file for as long as the user answers Retry, or Yes
                    // on the memory box.
                    while (cycle)
                    {
                        DialogResult res = DialogResult.None;
                        string path = (item as FileItem).FilePath;
                        try
                        {
                            segments.Add(TextSegment.CreateBinaryTextSegment(path));
                            // Leaves only the retry loop, so the next source item follows.
                            break;
                        }
                        catch (FileNotFoundException)
                        {
                            res = ShowDialog(UserMessages.FileNotExists);
                        }
                        catch (FileLoadException)
                        {
                            res = ShowDialog(UserMessages.FileBusy);
                        }
                        catch (IOException ie)
                        {
                            res = ShowDialog(ie.Message);
                        }
                        catch (OutOfMemoryException )
                        {
                            // Only this box offers Yes/No, with No as the default. No makes the
                            // method return Cancel, and Yes falls to default and retries the read.
                            res = MessageBox.Show(UserMessages.OutOfMemory, UserMessages.Error, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
                        }
                        catch (Exception e)
                        {
                            res = ShowDialog(e.Message);
                        }
                        // Abort stops everything, Ignore skips this file, and No returns Cancel.
                        // Retry or Yes fall to default, and the loop reads the file again.
                        switch (res)
                        {
                            case DialogResult.Abort:
                                return DialogResult.Abort;
                            case DialogResult.Ignore:
                                cycle = false;
                                break;
                            case DialogResult.No:
                                return DialogResult.Cancel;
                            default:
                                break;
                        }
                    }
                }

                if (item is ClipboardItem)
                {
                    segments.Add(TextSegment.CreatePlainTextSegment(item.View, (item as ClipboardItem).Text));
                }
            }
            return ShowDialog(owner, segments, textProcessingParams);
        }

        /// <summary>
        /// Processing starts before the modal show, so progress events arrive while the form is
        /// visible. OK is returned once the form closes, whatever the processing produced. Cancel
        /// is returned only when the size check fails.
        /// </summary>
        public DialogResult ShowDialog(IWin32Window owner, List<TextSegment> segments, TextProcessParams textProcessingParams)
        {
            if (CheckCorrectSize(textProcessingParams, segments))
            {
                DigestProcessorAsync.BeginProcessText("", segments, textProcessingParams);

                ShowDialog(owner);
                return DialogResult.OK;
            }

            return DialogResult.Cancel;
        }

        /// <summary>
        /// Compares the byte length of the would-be request with the processor's MaxQuerySize. A
        /// null global parameter means no limit is applied. Any exception, including one from
        /// GetQuerySize, is reported as a connection error and returns false.
        /// </summary>
        protected virtual bool CheckCorrectSize(TextProcessParams textProcessingParams, List<TextSegment> segments)
        {
            GlobalParam globalParam = null;

            try
            {
                globalParam = DigestProcessorAsync.GetGlobalParam(GlobalParam.Params.MaxQuerySize);
                var querySize = GetQuerySize(textProcessingParams, segments);

                // Если превысили допустимый размер
                if (globalParam != null && querySize > globalParam.MaxQuerySize)
                {
                    MessageBox.Show(string.Format(UserMessages.ErrorBigQuerySize, querySize, globalParam.MaxQuerySize), UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(UserMessages.ErrorInTcpConnection + ex.Message, UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the processor to abort and reports it. This handler does not close the form itself.
        /// </summary>
        private void cancelLabel_Click(object sender, EventArgs e)
        {
            DigestProcessorAsync.AbortCurrentProcessing();
            MessageBox.Show(UserMessages.AbortedByUser, UserMessages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        /// <summary>
        /// Returns true here; it is virtual, so a subclass can override it.
        /// </summary>
        protected virtual bool CheckCorrectSourcesSize()
        {
            return true;
        }

        /// <summary>
        /// Error box with Abort, Retry and Ignore buttons, with Ignore as the default. Its result
        /// drives the switch in the file loop.
        /// </summary>
        private DialogResult ShowDialog(string text)
        {
            return MessageBox.Show(text, UserMessages.Error, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error, MessageBoxDefaultButton.Button3);
        }

        /// <summary>
        /// Shows the build text for the assembly passed to the constructor.
        /// </summary>
        private void GetDigetsForm_Load(object sender, EventArgs e)
        {
            lBuild.Text = AboutForm.GetBuildText(_currentAssembly);
        }

        /// <summary>
        /// Builds the same transport payload a Digest request would carry: the processing
        /// parameters as XML in a RequestText segment, followed by the text segments. Its length in
        /// bytes is then returned.
        /// </summary>
        private static int GetQuerySize(TextProcessParams textProcessParams, List<TextSegment> textSegments)
        {
            //создал запрос, он нужен только чтобы посчитать размер.
            DigestQuery query = new DigestQuery(DigestQueryType.Digest);
            //заполнил запрос настройками обработки
            textProcessParams.FillXmlElement(query.QueryParams);
            //создал сегмент запроса
            QuerySegment querySegment = new QuerySegment(SegmentType.RequestText, query.ToArray());
            //создал TransportProtocol
            var protocol =  new DigestTransportProtocol(querySegment, textSegments);
            //взял от него byteArray
            return protocol.AsByteArray().Length;
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components;

        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX;
        private System.Windows.Forms.Label inProgressLabel;
        private System.Windows.Forms.Label cancelLabel;
        private System.Windows.Forms.Label lBuild;
        private Evmenex.Controls.TranslationAgent translationAgent1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the form has no border and no control box, so the Cancel label is the
        /// only way offered to stop processing. Its Name is set to GetDigetsForm.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBarX = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.inProgressLabel = new System.Windows.Forms.Label();
            this.cancelLabel = new System.Windows.Forms.Label();
            this.lBuild = new System.Windows.Forms.Label();
            this.translationAgent1 = new Evmenex.Controls.TranslationAgent(this.components);
            this.SuspendLayout();
            //
            //progressBarX
            //
            this.progressBarX.Location = new System.Drawing.Point(12, 269);
            this.progressBarX.Name = "progressBarX";
            this.progressBarX.Size = new System.Drawing.Size(332, 16);
            this.progressBarX.TabIndex = 0;
            this.progressBarX.Text = "progressBarX1";
            //
            //inProgressLabel
            //
            this.inProgressLabel.AutoSize = true;
            this.inProgressLabel.Font = new System.Drawing.Font("Arial", 6.75F);
            this.inProgressLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.inProgressLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.inProgressLabel.Location = new System.Drawing.Point(10, 289);
            this.inProgressLabel.Name = "inProgressLabel";
            this.inProgressLabel.Size = new System.Drawing.Size(70, 12);
            this.inProgressLabel.TabIndex = 8;
            this.inProgressLabel.Text = "Please, wait.... ";
            //
            //cancelLabel
            //
            this.cancelLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Right));
            this.cancelLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cancelLabel.ForeColor = System.Drawing.Color.White;
            this.cancelLabel.Location = new System.Drawing.Point(350, 272);
            this.cancelLabel.Name = "cancelLabel";
            this.cancelLabel.Size = new System.Drawing.Size(76, 13);
            this.cancelLabel.TabIndex = 9;
            this.cancelLabel.Text = "Cancel";
            this.cancelLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cancelLabel.Click += new System.EventHandler(this.cancelLabel_Click);
            //
            //lBuild
            //
            this.lBuild.AutoSize = true;
            this.lBuild.BackColor = System.Drawing.Color.Transparent;
            this.lBuild.Location = new System.Drawing.Point(12, 79);
            this.lBuild.Name = "lBuild";
            this.lBuild.Size = new System.Drawing.Size(36, 13);
            this.lBuild.TabIndex = 10;
            this.lBuild.Text = "Build: ";

            this.translationAgent1.ControlsHolder = this;

            //
            //LanroRaForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(27, 44, 62);
            this.BackgroundImage = Resources.digest_conc_splash_01_new_clear;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(438, 304);
            this.ControlBox = false;
            this.Controls.Add(this.lBuild);
            this.Controls.Add(this.cancelLabel);
            this.Controls.Add(this.inProgressLabel);
            this.Controls.Add(this.progressBarX);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GetDigetsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.GetDigetsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

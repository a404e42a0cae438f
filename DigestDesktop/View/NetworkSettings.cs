/*
 * Lets the user enter a host and port and test them: the button copies both into the transport
 * that the async proxy is wired to, requests the server's version and supported languages, and
 * shows them in read-only boxes and a list. Settings moves the same host and port in and out as a
 * ClientTCPConnectionSettings. Captions come from TranslationManager once InitializeComponent has
 * built the controls, and Dispose releases the components held by one container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Evmenex.Controls;
using System.Globalization;

namespace Ralrilor.Digest.View
{
    public class NetworkSettings : UserControl
    {
        /// <summary>
        /// Contructor
        /// </summary>
        public NetworkSettings()
        {
            // InitializeComponent must run first, because Translate writes to bTestConnection,
            // which exists only after InitializeComponent has created it.
            InitializeComponent();
            Translate();
        }

        /// <summary>
        /// Handler of Test connection button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bTestConnection_Click(object sender, EventArgs e)
        {
            // Any failure in this block, including a FormatException from a non-numeric port,
            // lands in the catch and is shown in red with the exception message; the button
            // caption and enabled state are restored after either path.
            try
            {
                tcpDigestTransport.ServerAddress = tbHost.Text;
                tcpDigestTransport.PortNumber = Int32.Parse(tbPort.Text);
                bTestConnection.Text = ConnectingText;
                bTestConnection.Enabled = false;
                GlobalParam param = proxyProcessorAsync.GetGlobalParam(GlobalParam.Params.Version |
                    GlobalParam.Params.SupportedLanguages);
                ShowGlobalParam(param);
                lConnectionResult.ForeColor = Color.Black;
                lConnectionResult.Text = SuccessfulResultText;
                // Clears any tooltip left on the result label by an earlier failed test.
                ttResultTestConnection.RemoveAll();
            }
            catch (Exception ex)
            {
                lConnectionResult.ForeColor = Color.Red;
                lConnectionResult.Text = ConnectionErrorText + " " + ex.Message;
                ttResultTestConnection.SetToolTip(lConnectionResult, lConnectionResult.Text);
            }
            bTestConnection.Text = TestConnectionText;
            bTestConnection.Enabled = true;
        }

        /// <summary>
        /// Assingns view fields values from specified GlobalParam info
        /// </summary>
        /// <param name="param"></param>
        private void ShowGlobalParam(GlobalParam param)
        {
            // When Version is null the four version boxes keep whatever an earlier test wrote into
            // them.
            if (param.Version != null)
            {
                tbProjectName.Text = param.Version.Name;
                tbCopyright.Text = param.Version.Copyright;
                tbMinVersion.Text = param.Version.MinVersion;
                tbMaxVersion.Text = param.Version.MaxVersion;
            }
            // Unlike the version boxes, the language list is always emptied first, so a null
            // Languages leaves it empty.
            lbLanguages.Items.Clear();
            if (param.Languages != null)
            {
                LanguageView lv;
                foreach (CultureInfo ci in param.Languages)
                {
                    // A culture that LanguageView does not recognise is still listed, using the
                    // string from LanguagesUtilites.LanguageToXmlString instead of a display name.
                    lv = LanguageView.DetectLanguage(ci);
                    if (lv != null)
                    {
                        lbLanguages.Items.Add(lv.Text);
                    }
                    else
                    {
                        lbLanguages.Items.Add(LanguagesUtilites.LanguageToXmlString(ci));
                    }

                }
            }
        }

        /// <summary>
        /// Sets DigestAgent settings in NetworkSettings view and returns it
        /// </summary>
        public ClientTCPConnectionSettings Settings
        {
            get
            {
                // A new object is built on each read; Int32.Parse throws FormatException or
                // OverflowException if the port text is not a valid Int32, and nothing in this
                // getter catches it.
                return new ClientTCPConnectionSettings(tbHost.Text, Int32.Parse(tbPort.Text));
            }
            set
            {
                tbHost.Text = value.ServerAddress;
                tbPort.Text = value.PortNumber.ToString();
            }
        }

        /// <summary>
        /// Translates view
        /// </summary>
        private void Translate()
        {
            // Each caption is looked up under BlockName with its current English value passed as
            // the last argument, and the result replaces the field that the click handler reads
            // later.
            ConnectingText = TranslationManager.GetString(BlockName, "Connecting",
                    ConnectingText);
            TestConnectionText = TranslationManager.GetString(BlockName, "Test_connection",
                    TestConnectionText);
            SuccessfulResultText = TranslationManager.GetString(BlockName, "Connection_is_established",
                    SuccessfulResultText);
            ConnectionErrorText = TranslationManager.GetString(BlockName, "Connection_error",
                    ConnectionErrorText);
            bTestConnection.Text = TestConnectionText;
        }
        public static readonly string BlockName = "Ralrilor.Digest.View.NetworkSettings";
        #region Variables

        private string ConnectingText = "Connecting...";
        private string TestConnectionText = "Test connection";
        private string SuccessfulResultText = "Connection is established";
        private string ConnectionErrorText = "Connection error:";

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Owns proxyProcessorAsync, tcpDigestTransport, the tooltip and translationAgent, which
        /// are all constructed with it, so Dispose releases them together.
        /// </summary>
        private IContainer components;
        private Label hostLabel;
        private TextBox tbHost;
        private Label lPort;
        private TextBox tbPort;
        private Button bTestConnection;
        private ProxyProcessorAsync proxyProcessorAsync;
        private TCPDigestTransport tcpDigestTransport;
        private Panel panel1;
        private Panel panel2;
        private GroupBox groupBox1;
        private TextBox tbProjectName;
        private Label projectLabel;
        private TextBox tbMinVersion;
        private Label minimalVersionDTPLabel;
        private TextBox tbCopyright;
        private Label copyrightLabel;
        private Label supportedLanguagesLabel;
        private TextBox tbMaxVersion;
        private Label maximalVersionDTPLabel;
        private ListBox lbLanguages;
        private Label lConnectionResult;
        private ToolTip ttResultTestConnection;
        private TranslationAgent translationAgent;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.hostLabel = new Label();
            this.tbHost = new TextBox();
            this.lPort = new Label();
            this.tbPort = new TextBox();
            this.bTestConnection = new Button();
            this.proxyProcessorAsync = new ProxyProcessorAsync(this.components);
            this.tcpDigestTransport = new TCPDigestTransport(this.components);
            this.panel1 = new Panel();
            this.lConnectionResult = new Label();
            this.panel2 = new Panel();
            this.groupBox1 = new GroupBox();
            this.lbLanguages = new ListBox();
            this.supportedLanguagesLabel = new Label();
            this.tbMaxVersion = new TextBox();
            this.maximalVersionDTPLabel = new Label();
            this.tbMinVersion = new TextBox();
            this.minimalVersionDTPLabel = new Label();
            this.tbCopyright = new TextBox();
            this.copyrightLabel = new Label();
            this.tbProjectName = new TextBox();
            this.projectLabel = new Label();
            this.ttResultTestConnection = new ToolTip(this.components);
            this.translationAgent = new TranslationAgent(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // hostLabel
            // 
            this.hostLabel.Location = new Point(3, 12);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Size = new Size(38, 23);
            this.hostLabel.TabIndex = 0;
            this.hostLabel.Text = "Host";
            // 
            // tbHost
            // 
            this.tbHost.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbHost.Location = new Point(47, 9);
            this.tbHost.Name = "tbHost";
            this.tbHost.Size = new Size(143, 20);
            this.tbHost.TabIndex = 1;
            this.tbHost.Text = "Digest";
            // 
            // lPort
            // 
            this.lPort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lPort.AutoSize = true;
            this.lPort.Location = new Point(196, 12);
            this.lPort.Name = "lPort";
            this.lPort.Size = new Size(10, 13);
            this.lPort.TabIndex = 2;
            this.lPort.Text = ":";
            // 
            // tbPort
            // 
            this.tbPort.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.tbPort.Location = new Point(212, 9);
            this.tbPort.Name = "tbPort";
            this.tbPort.Size = new Size(73, 20);
            this.tbPort.TabIndex = 3;
            this.tbPort.Text = "800";
            // 
            // bTestConnection
            // 
            this.bTestConnection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.bTestConnection.Location = new Point(6, 44);
            this.bTestConnection.Name = "bTestConnection";
            this.bTestConnection.Size = new Size(184, 23);
            this.bTestConnection.TabIndex = 4;
            this.bTestConnection.Text = "Test Connection";
            this.bTestConnection.UseVisualStyleBackColor = true;
            this.bTestConnection.Click += new EventHandler(this.bTestConnection_Click);
            // 
            // proxyProcessorAsync
            // 
            this.proxyProcessorAsync.DelayProgressQuery = TimeSpan.Parse("00:00:01");
            this.proxyProcessorAsync.Transport = this.tcpDigestTransport;
            // 
            // tcpDigestTransport
            // 
            this.tcpDigestTransport.PortNumber = 800;
            this.tcpDigestTransport.ServerAddress = "127.0.0.1";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lConnectionResult);
            this.panel1.Controls.Add(this.hostLabel);
            this.panel1.Controls.Add(this.bTestConnection);
            this.panel1.Controls.Add(this.tbHost);
            this.panel1.Controls.Add(this.tbPort);
            this.panel1.Controls.Add(this.lPort);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(294, 82);
            this.panel1.TabIndex = 5;
            // 
            // lConnectionResult
            // 
            this.lConnectionResult.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lConnectionResult.Location = new Point(3, 70);
            this.lConnectionResult.Name = "lConnectionResult";
            this.lConnectionResult.Size = new Size(279, 44);
            this.lConnectionResult.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.groupBox1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 82);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(294, 245);
            this.panel2.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lbLanguages);
            this.groupBox1.Controls.Add(this.supportedLanguagesLabel);
            this.groupBox1.Controls.Add(this.tbMaxVersion);
            this.groupBox1.Controls.Add(this.maximalVersionDTPLabel);
            this.groupBox1.Controls.Add(this.tbMinVersion);
            this.groupBox1.Controls.Add(this.minimalVersionDTPLabel);
            this.groupBox1.Controls.Add(this.tbCopyright);
            this.groupBox1.Controls.Add(this.copyrightLabel);
            this.groupBox1.Controls.Add(this.tbProjectName);
            this.groupBox1.Controls.Add(this.projectLabel);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new Size(294, 245);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // lbLanguages
            // 
            this.lbLanguages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lbLanguages.FormattingEnabled = true;
            this.lbLanguages.Location = new Point(160, 149);
            this.lbLanguages.Name = "lbLanguages";
            this.lbLanguages.Size = new Size(125, 82);
            this.lbLanguages.TabIndex = 10;
            // 
            // supportedLanguagesLabel
            // 
            this.supportedLanguagesLabel.Location = new Point(6, 173);
            this.supportedLanguagesLabel.Name = "supportedLanguagesLabel";
            this.supportedLanguagesLabel.Size = new Size(121, 23);
            this.supportedLanguagesLabel.TabIndex = 9;
            this.supportedLanguagesLabel.Text = "Supported languages";
            // 
            // tbMaxVersion
            // 
            this.tbMaxVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbMaxVersion.Location = new Point(160, 104);
            this.tbMaxVersion.Name = "tbMaxVersion";
            this.tbMaxVersion.ReadOnly = true;
            this.tbMaxVersion.Size = new Size(125, 20);
            this.tbMaxVersion.TabIndex = 8;
            // 
            // maximalVersionDTPLabel
            // 
            this.maximalVersionDTPLabel.Location = new Point(6, 104);
            this.maximalVersionDTPLabel.Name = "maximalVersionDTPLabel";
            this.maximalVersionDTPLabel.Size = new Size(148, 35);
            this.maximalVersionDTPLabel.TabIndex = 7;
            this.maximalVersionDTPLabel.Text = "Maximal supported version of Digest Transport Protocol";
            // 
            // tbMinVersion
            // 
            this.tbMinVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbMinVersion.Location = new Point(160, 72);
            this.tbMinVersion.Name = "tbMinVersion";
            this.tbMinVersion.ReadOnly = true;
            this.tbMinVersion.Size = new Size(125, 20);
            this.tbMinVersion.TabIndex = 6;
            // 
            // minimalVersionDTPLabel
            // 
            this.minimalVersionDTPLabel.Location = new Point(6, 69);
            this.minimalVersionDTPLabel.Name = "minimalVersionDTPLabel";
            this.minimalVersionDTPLabel.Size = new Size(148, 35);
            this.minimalVersionDTPLabel.TabIndex = 5;
            this.minimalVersionDTPLabel.Text = "Minimal supported version of Digest Transport Protocol";
            // 
            // tbCopyright
            // 
            this.tbCopyright.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbCopyright.Location = new Point(93, 46);
            this.tbCopyright.Name = "tbCopyright";
            this.tbCopyright.ReadOnly = true;
            this.tbCopyright.Size = new Size(195, 20);
            this.tbCopyright.TabIndex = 4;
            // 
            // copyrightLabel
            // 
            this.copyrightLabel.Location = new Point(6, 46);
            this.copyrightLabel.Name = "copyrightLabel";
            this.copyrightLabel.Size = new Size(100, 23);
            this.copyrightLabel.TabIndex = 3;
            this.copyrightLabel.Text = "Copyright:";
            // 
            // tbProjectName
            // 
            this.tbProjectName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tbProjectName.Location = new Point(93, 19);
            this.tbProjectName.Name = "tbProjectName";
            this.tbProjectName.ReadOnly = true;
            this.tbProjectName.Size = new Size(195, 20);
            this.tbProjectName.TabIndex = 1;
            // 
            // projectLabel
            // 
            this.projectLabel.Location = new Point(6, 19);
            this.projectLabel.Name = "projectLabel";
            this.projectLabel.Size = new Size(100, 23);
            this.projectLabel.TabIndex = 0;
            this.projectLabel.Text = "Project name:";
            // 
            // translationAgent
            // 
            this.translationAgent.ControlsHolder = this;
            // 
            // NetworkSettings
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "NetworkSettings";
            this.Size = new Size(294, 327);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

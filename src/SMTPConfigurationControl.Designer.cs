using SelvoVan.CommonControls;
namespace SelvoVan.EmailConfigurationControl
{
    partial class SMTPConfigurationControl
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SMTPConfigurationControl));
            this.groupBoxServerConfiguration = new System.Windows.Forms.GroupBox();
            this.panelMain = new System.Windows.Forms.Panel();
            this.labelSMTPServer = new System.Windows.Forms.Label();
            this.numericTextBoxPort = new SelvoVan.CommonControls.NumericTextBox();
            this.btnSendTestEmail = new System.Windows.Forms.Button();
            this.labelPort = new System.Windows.Forms.Label();
            this.textSMTPServer = new System.Windows.Forms.TextBox();
            this.textPassword = new System.Windows.Forms.TextBox();
            this.checkUseAuthentication = new System.Windows.Forms.CheckBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textUserName = new System.Windows.Forms.TextBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.groupBoxServerConfiguration.SuspendLayout();
            this.panelMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxServerConfiguration
            // 
            this.groupBoxServerConfiguration.AccessibleDescription = null;
            this.groupBoxServerConfiguration.AccessibleName = null;
            resources.ApplyResources(this.groupBoxServerConfiguration, "groupBoxServerConfiguration");
            this.groupBoxServerConfiguration.BackgroundImage = null;
            this.groupBoxServerConfiguration.Controls.Add(this.panelMain);
            this.errorProvider.SetError(this.groupBoxServerConfiguration, resources.GetString("groupBoxServerConfiguration.Error"));
            this.groupBoxServerConfiguration.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.groupBoxServerConfiguration, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxServerConfiguration.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupBoxServerConfiguration, ((int)(resources.GetObject("groupBoxServerConfiguration.IconPadding"))));
            this.groupBoxServerConfiguration.Name = "groupBoxServerConfiguration";
            this.groupBoxServerConfiguration.TabStop = false;
            // 
            // panelMain
            // 
            this.panelMain.AccessibleDescription = null;
            this.panelMain.AccessibleName = null;
            resources.ApplyResources(this.panelMain, "panelMain");
            this.panelMain.BackgroundImage = null;
            this.panelMain.Controls.Add(this.labelSMTPServer);
            this.panelMain.Controls.Add(this.numericTextBoxPort);
            this.panelMain.Controls.Add(this.btnSendTestEmail);
            this.panelMain.Controls.Add(this.labelPort);
            this.panelMain.Controls.Add(this.textSMTPServer);
            this.panelMain.Controls.Add(this.textPassword);
            this.panelMain.Controls.Add(this.checkUseAuthentication);
            this.panelMain.Controls.Add(this.labelPassword);
            this.panelMain.Controls.Add(this.labelUserName);
            this.panelMain.Controls.Add(this.textUserName);
            this.errorProvider.SetError(this.panelMain, resources.GetString("panelMain.Error"));
            this.panelMain.Font = null;
            this.errorProvider.SetIconAlignment(this.panelMain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("panelMain.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.panelMain, ((int)(resources.GetObject("panelMain.IconPadding"))));
            this.panelMain.Name = "panelMain";
            // 
            // labelSMTPServer
            // 
            this.labelSMTPServer.AccessibleDescription = null;
            this.labelSMTPServer.AccessibleName = null;
            resources.ApplyResources(this.labelSMTPServer, "labelSMTPServer");
            this.errorProvider.SetError(this.labelSMTPServer, resources.GetString("labelSMTPServer.Error"));
            this.labelSMTPServer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.labelSMTPServer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelSMTPServer.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelSMTPServer, ((int)(resources.GetObject("labelSMTPServer.IconPadding"))));
            this.labelSMTPServer.Name = "labelSMTPServer";
            // 
            // numericTextBoxPort
            // 
            this.numericTextBoxPort.AccessibleDescription = null;
            this.numericTextBoxPort.AccessibleName = null;
            resources.ApplyResources(this.numericTextBoxPort, "numericTextBoxPort");
            this.numericTextBoxPort.BackgroundImage = null;
            this.errorProvider.SetError(this.numericTextBoxPort, resources.GetString("numericTextBoxPort.Error"));
            this.numericTextBoxPort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.numericTextBoxPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericTextBoxPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.numericTextBoxPort, ((int)(resources.GetObject("numericTextBoxPort.IconPadding"))));
            this.numericTextBoxPort.MaxValue = 0;
            this.numericTextBoxPort.MinValue = 0;
            this.numericTextBoxPort.Name = "numericTextBoxPort";
            this.numericTextBoxPort.Value = -2147483648;
            // 
            // btnSendTestEmail
            // 
            this.btnSendTestEmail.AccessibleDescription = null;
            this.btnSendTestEmail.AccessibleName = null;
            resources.ApplyResources(this.btnSendTestEmail, "btnSendTestEmail");
            this.btnSendTestEmail.BackgroundImage = null;
            this.errorProvider.SetError(this.btnSendTestEmail, resources.GetString("btnSendTestEmail.Error"));
            this.btnSendTestEmail.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.btnSendTestEmail, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("btnSendTestEmail.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.btnSendTestEmail, ((int)(resources.GetObject("btnSendTestEmail.IconPadding"))));
            this.btnSendTestEmail.Name = "btnSendTestEmail";
            this.btnSendTestEmail.Click += new System.EventHandler(this.btnSendTestEmail_Click);
            // 
            // labelPort
            // 
            this.labelPort.AccessibleDescription = null;
            this.labelPort.AccessibleName = null;
            resources.ApplyResources(this.labelPort, "labelPort");
            this.errorProvider.SetError(this.labelPort, resources.GetString("labelPort.Error"));
            this.labelPort.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.labelPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelPort, ((int)(resources.GetObject("labelPort.IconPadding"))));
            this.labelPort.Name = "labelPort";
            // 
            // textSMTPServer
            // 
            this.textSMTPServer.AccessibleDescription = null;
            this.textSMTPServer.AccessibleName = null;
            resources.ApplyResources(this.textSMTPServer, "textSMTPServer");
            this.textSMTPServer.BackgroundImage = null;
            this.errorProvider.SetError(this.textSMTPServer, resources.GetString("textSMTPServer.Error"));
            this.textSMTPServer.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.textSMTPServer, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textSMTPServer.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textSMTPServer, ((int)(resources.GetObject("textSMTPServer.IconPadding"))));
            this.textSMTPServer.Name = "textSMTPServer";
            // 
            // textPassword
            // 
            this.textPassword.AccessibleDescription = null;
            this.textPassword.AccessibleName = null;
            resources.ApplyResources(this.textPassword, "textPassword");
            this.textPassword.BackgroundImage = null;
            this.errorProvider.SetError(this.textPassword, resources.GetString("textPassword.Error"));
            this.textPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.textPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textPassword.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textPassword, ((int)(resources.GetObject("textPassword.IconPadding"))));
            this.textPassword.Name = "textPassword";
            // 
            // checkUseAuthentication
            // 
            this.checkUseAuthentication.AccessibleDescription = null;
            this.checkUseAuthentication.AccessibleName = null;
            resources.ApplyResources(this.checkUseAuthentication, "checkUseAuthentication");
            this.checkUseAuthentication.BackgroundImage = null;
            this.errorProvider.SetError(this.checkUseAuthentication, resources.GetString("checkUseAuthentication.Error"));
            this.checkUseAuthentication.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.checkUseAuthentication, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("checkUseAuthentication.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.checkUseAuthentication, ((int)(resources.GetObject("checkUseAuthentication.IconPadding"))));
            this.checkUseAuthentication.Name = "checkUseAuthentication";
            this.checkUseAuthentication.CheckedChanged += new System.EventHandler(this.OnConfigurationChanged);
            // 
            // labelPassword
            // 
            this.labelPassword.AccessibleDescription = null;
            this.labelPassword.AccessibleName = null;
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.errorProvider.SetError(this.labelPassword, resources.GetString("labelPassword.Error"));
            this.labelPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.labelPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelPassword.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelPassword, ((int)(resources.GetObject("labelPassword.IconPadding"))));
            this.labelPassword.Name = "labelPassword";
            // 
            // labelUserName
            // 
            this.labelUserName.AccessibleDescription = null;
            this.labelUserName.AccessibleName = null;
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.errorProvider.SetError(this.labelUserName, resources.GetString("labelUserName.Error"));
            this.labelUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.labelUserName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelUserName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelUserName, ((int)(resources.GetObject("labelUserName.IconPadding"))));
            this.labelUserName.Name = "labelUserName";
            // 
            // textUserName
            // 
            this.textUserName.AccessibleDescription = null;
            this.textUserName.AccessibleName = null;
            resources.ApplyResources(this.textUserName, "textUserName");
            this.textUserName.BackgroundImage = null;
            this.errorProvider.SetError(this.textUserName, resources.GetString("textUserName.Error"));
            this.textUserName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.errorProvider.SetIconAlignment(this.textUserName, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textUserName.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textUserName, ((int)(resources.GetObject("textUserName.IconPadding"))));
            this.textUserName.Name = "textUserName";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // SMTPConfigurationControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.groupBoxServerConfiguration);
            this.errorProvider.SetError(this, resources.GetString("$this.Error"));
            this.Font = null;
            this.errorProvider.SetIconAlignment(this, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("$this.IconAlignment"))));
            this.errorProvider.SetIconPadding(this, ((int)(resources.GetObject("$this.IconPadding"))));
            this.Name = "SMTPConfigurationControl";
            this.Controls.SetChildIndex(this.groupBoxServerConfiguration, 0);
            this.groupBoxServerConfiguration.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxServerConfiguration;
        private System.Windows.Forms.TextBox textPassword;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textUserName;
        private System.Windows.Forms.Label labelUserName;
        private System.Windows.Forms.CheckBox checkUseAuthentication;
        private System.Windows.Forms.TextBox textSMTPServer;
        private System.Windows.Forms.Label labelSMTPServer;
        private System.Windows.Forms.Button btnSendTestEmail;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private NumericTextBox numericTextBoxPort;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Panel panelMain;
    }
}

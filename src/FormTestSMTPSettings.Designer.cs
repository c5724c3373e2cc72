namespace SelvoVan.EmailConfigurationControl {
    partial class FormTestSMTPSettings {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if( disposing )	{
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTestSMTPSettings));
            this.labelEmailTo = new System.Windows.Forms.Label();
            this.labelEmailFrom = new System.Windows.Forms.Label();
            this.textEmailTo = new System.Windows.Forms.TextBox();
            this.textEmailFrom = new System.Windows.Forms.TextBox();
            this.buttonSend = new System.Windows.Forms.Button();
            this.labelInstructions = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // labelEmailTo
            // 
            this.labelEmailTo.AccessibleDescription = null;
            this.labelEmailTo.AccessibleName = null;
            resources.ApplyResources(this.labelEmailTo, "labelEmailTo");
            this.errorProvider.SetError(this.labelEmailTo, resources.GetString("labelEmailTo.Error"));
            this.labelEmailTo.Font = null;
            this.errorProvider.SetIconAlignment(this.labelEmailTo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelEmailTo.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelEmailTo, ((int)(resources.GetObject("labelEmailTo.IconPadding"))));
            this.labelEmailTo.Name = "labelEmailTo";
            // 
            // labelEmailFrom
            // 
            this.labelEmailFrom.AccessibleDescription = null;
            this.labelEmailFrom.AccessibleName = null;
            resources.ApplyResources(this.labelEmailFrom, "labelEmailFrom");
            this.errorProvider.SetError(this.labelEmailFrom, resources.GetString("labelEmailFrom.Error"));
            this.labelEmailFrom.Font = null;
            this.errorProvider.SetIconAlignment(this.labelEmailFrom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelEmailFrom.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelEmailFrom, ((int)(resources.GetObject("labelEmailFrom.IconPadding"))));
            this.labelEmailFrom.Name = "labelEmailFrom";
            // 
            // textEmailTo
            // 
            this.textEmailTo.AccessibleDescription = null;
            this.textEmailTo.AccessibleName = null;
            resources.ApplyResources(this.textEmailTo, "textEmailTo");
            this.textEmailTo.BackgroundImage = null;
            this.errorProvider.SetError(this.textEmailTo, resources.GetString("textEmailTo.Error"));
            this.textEmailTo.Font = null;
            this.errorProvider.SetIconAlignment(this.textEmailTo, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textEmailTo.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textEmailTo, ((int)(resources.GetObject("textEmailTo.IconPadding"))));
            this.textEmailTo.Name = "textEmailTo";
            // 
            // textEmailFrom
            // 
            this.textEmailFrom.AccessibleDescription = null;
            this.textEmailFrom.AccessibleName = null;
            resources.ApplyResources(this.textEmailFrom, "textEmailFrom");
            this.textEmailFrom.BackgroundImage = null;
            this.errorProvider.SetError(this.textEmailFrom, resources.GetString("textEmailFrom.Error"));
            this.textEmailFrom.Font = null;
            this.errorProvider.SetIconAlignment(this.textEmailFrom, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textEmailFrom.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textEmailFrom, ((int)(resources.GetObject("textEmailFrom.IconPadding"))));
            this.textEmailFrom.Name = "textEmailFrom";
            // 
            // buttonSend
            // 
            this.buttonSend.AccessibleDescription = null;
            this.buttonSend.AccessibleName = null;
            resources.ApplyResources(this.buttonSend, "buttonSend");
            this.buttonSend.BackgroundImage = null;
            this.errorProvider.SetError(this.buttonSend, resources.GetString("buttonSend.Error"));
            this.buttonSend.Font = null;
            this.errorProvider.SetIconAlignment(this.buttonSend, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonSend.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonSend, ((int)(resources.GetObject("buttonSend.IconPadding"))));
            this.buttonSend.Name = "buttonSend";
            this.buttonSend.UseVisualStyleBackColor = true;
            this.buttonSend.Click += new System.EventHandler(this.buttonSend_Click);
            // 
            // labelInstructions
            // 
            this.labelInstructions.AccessibleDescription = null;
            this.labelInstructions.AccessibleName = null;
            resources.ApplyResources(this.labelInstructions, "labelInstructions");
            this.errorProvider.SetError(this.labelInstructions, resources.GetString("labelInstructions.Error"));
            this.labelInstructions.Font = null;
            this.errorProvider.SetIconAlignment(this.labelInstructions, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelInstructions.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelInstructions, ((int)(resources.GetObject("labelInstructions.IconPadding"))));
            this.labelInstructions.Name = "labelInstructions";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // FormTestSMTPSettings
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AcceptButton = this.buttonSend;
            this.BackgroundImage = null;
            this.Controls.Add(this.labelInstructions);
            this.Controls.Add(this.buttonSend);
            this.Controls.Add(this.textEmailFrom);
            this.Controls.Add(this.textEmailTo);
            this.Controls.Add(this.labelEmailFrom);
            this.Controls.Add(this.labelEmailTo);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = null;
            this.Name = "FormTestSMTPSettings";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelEmailTo;
        private System.Windows.Forms.Label labelEmailFrom;
        private System.Windows.Forms.TextBox textEmailTo;
        private System.Windows.Forms.TextBox textEmailFrom;
        private System.Windows.Forms.Button buttonSend;
        private System.Windows.Forms.Label labelInstructions;
        private System.Windows.Forms.ErrorProvider errorProvider;

    }
}

/*
 * Provides a WinForms control that edits one report-and-email configuration: report name, start
 * time, frequency, sender and a grid of recipient addresses. SetGuiFromConfig copies a
 * configuration into the fields with change handlers detached, then reattaches them, so only later
 * user edits call ConfigurationChanged on the owning ReportConfigurationControl. ValidateControl
 * checks the fields and marks problems with an ErrorProvider, and UpdateConfigFromGui copies the
 * fields back into a configuration. The owning control, set through ConfigurationControl, is
 * shared by sending tests, the duplicate-name check and change reporting. Grid widths are loaded
 * from user settings at construction and saved when the control is disposed.
 */
namespace SelvoVan.EmailConfigurationControl
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;
    using System.Text;

    using SelvoVan.AEReportsXML;
    
    public class ReportDetailsControl : UserControl
    {
        #region Members
        /// <summary>
        /// The pattern accepts a local part of letters, digits, underscore, hyphen or dot, then
        /// '@', then either a bracketed form with three dotted groups of one to three digits or one
        /// or more dot-ended labels, and finally two to four letters or one to three digits,
        /// optionally followed by ']'.
        /// </summary>
        private static string emailAddressValidationString = @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$";
        
        /// <summary>
        /// The handlers are kept in fields so that DisableConfigurationChangedEvents removes the
        /// same delegate instances that EnableConfigurationChangedEvents added.
        /// </summary>
        private EventHandler configurationChanged;
        private DataGridViewCellEventHandler dgvCellEventHandler;
        private DataGridViewRowsRemovedEventHandler dgvRowsRemovedHandler;
        /// <summary>
        /// This is null until ConfigurationControl is assigned. Until then, change notifications
        /// and test sends are skipped.
        /// </summary>
        ReportConfigurationControl configurationControl;

        private IContainer components = null;
        
        private Button buttonSendTest;
        private Label labelRecipientList;
        private TextBox textEmailFrom;
        private Label labelEmailFrom;
        private TextBox textReportName;
        private Label labelFrequency;
        private Label labelReportName;
        private ComboBox cboFrequency;
        private Label labelReportTime;
        private DateTimePicker dtReportTime;
        private DataGridView dgvRecipientList;
        private Button buttonDelete;
        private DataGridViewTextBoxColumn columnEmailAddress;
        private ErrorProvider errorProvider;
        #endregion

        #region Event Handlers
        private void buttonSendTest_Click(object sender, EventArgs e)
        {
            // ValidateControl runs only when an owner exists. On failure it has already set error
            // marks and moved focus, so nothing is sent.
            if (this.configurationControl != null && ValidateControl())
            {
                configurationControl.SendTestEmail();
            }
        }
        private void dgvRecipientList_SelectionChanged(object sender, EventArgs e)
        {
            // With full-row selection, any selected cell means a selected row, so Delete is
            // enabled exactly while something is selected.
            buttonDelete.Enabled = dgvRecipientList.SelectedRows.Count > 0;
        }

        private void buttonDelete_Click(object sender, EventArgs e)
        {
            if (dgvRecipientList.SelectedRows.Count > 0)
            {
                // The loop walks backwards because each removal shrinks SelectedRows. Going
                // forwards would skip rows or index past the end.
                for (int i = dgvRecipientList.SelectedRows.Count - 1; i >= 0; i--)
                {
                    // The grid's new-row placeholder can't be removed, so its cell is blanked
                    // instead.
                    if (dgvRecipientList.SelectedRows[i].IsNewRow)
                    {
                        dgvRecipientList.SelectedRows[i].Cells[0].Value = string.Empty;
                    }
                    else
                    {
                        dgvRecipientList.Rows.Remove(dgvRecipientList.SelectedRows[i]);
                    }
                }
            }
        }
        #endregion
        #region Properties
        public ReportConfigurationControl ConfigurationControl
        {
            set { this.configurationControl = value; }
        }
        /// <summary>
        /// Returns null when no owner is set or the owner has nothing selected. SetGuiFromConfig
        /// treats null as 'leave the fields alone'.
        /// </summary>
        public ReportAndEmailConfiguration selectedConfig
        {
            get
            {
                ReportAndEmailConfiguration config = null;
                if (this.configurationControl != null && this.configurationControl.SelectedConfiguration != null)
                {
                    config = this.configurationControl.SelectedConfiguration;
                }
                return config;
            }
        }
        #endregion

        #region Constructors
        public ReportDetailsControl()
        {
            InitializeComponent();
            // ReadSettings must follow InitializeComponent, because it writes to the grid and
            // column that InitializeComponent creates.
            ReadSettings();
			
            // The combo holds boxed Frequency values. SetGuiFromConfig selects by value and
            // UpdateConfigFromGui casts the item back to Frequency.
            cboFrequency.Items.Add(Frequency.Daily);
            cboFrequency.Items.Add(Frequency.Hourly);
			
            this.configurationChanged = new EventHandler(OnConfigurationChanged);
            this.dgvCellEventHandler = new DataGridViewCellEventHandler(OnCellValueChanged);
            this.dgvRowsRemovedHandler = new DataGridViewRowsRemovedEventHandler(OnRecipientRowRemoved);
            // The Disposed event triggers WriteSettings, so the user's column widths are saved
            // once, when the control is torn down.
            this.Disposed += new EventHandler(ReportDetailsControl_Disposed);
        }

        private void ReportDetailsControl_Disposed(object sender, EventArgs e)
        {
            WriteSettings();
        }
        private void WriteSettings()
        {
            Properties.Settings.Default.WidthEmailRecipientsRowHeader = dgvRecipientList.RowHeadersWidth;
            Properties.Settings.Default.WidthEmailRecipientsRecipients = columnEmailAddress.Width;
            Properties.Settings.Default.Save();
        }

        private void ReadSettings()
        {
            dgvRecipientList.RowHeadersWidth = Properties.Settings.Default.WidthEmailRecipientsRowHeader;
            columnEmailAddress.Width = Properties.Settings.Default.WidthEmailRecipientsRecipients;
        }

        #endregion
        #region Static Methods
        /// <summary>
        /// Regex.Match throws on a null argument, so callers must pass a string. ValidateControl
        /// converts cell values with ToString first.
        /// </summary>
        public static bool IsValidEmailAddress(string emailAddress)
        {
            Match m = Regex.Match(emailAddress, emailAddressValidationString);
            return m.Success;
        }
        #endregion
        #region Event handling management
        /// <summary>
        /// Calling this twice without a Disable in between would subscribe each handler twice and
        /// report every edit twice. SetGuiFromConfig always disables first.
        /// </summary>
        protected void EnableConfigurationChangedEvents()
        {
            this.textReportName.TextChanged += this.configurationChanged;
            this.dtReportTime.TextChanged += this.configurationChanged;
            this.cboFrequency.SelectedValueChanged += this.configurationChanged;
            this.textEmailFrom.TextChanged += this.configurationChanged;
            this.dgvRecipientList.CellValueChanged += this.dgvCellEventHandler;
            this.dgvRecipientList.RowsRemoved += this.dgvRowsRemovedHandler;
        }

        /// <summary>
        /// Removing a delegate that isn't attached does nothing, so this is harmless when events
        /// are already off, as after ResetContents.
        /// </summary>
        protected void DisableConfigurationChangedEvents()
        {
            this.textReportName.TextChanged -= this.configurationChanged;
            this.dtReportTime.TextChanged -= this.configurationChanged;
            this.cboFrequency.SelectedValueChanged -= this.configurationChanged;
            this.textEmailFrom.TextChanged -= this.configurationChanged;
            this.dgvRecipientList.CellValueChanged -= this.dgvCellEventHandler;
            this.dgvRecipientList.RowsRemoved -= this.dgvRowsRemovedHandler;
        }
        #endregion
        #region Configuration Written To The GUI
        internal delegate void SetGuiFromConfigDel(ReportAndEmailConfiguration config);
	
        internal void UpdateGuiContent()
        {
            // Refreshes the fields from the owner's current selection. When nothing is selected,
            // the fields keep their old contents.
            SetGuiFromConfig(selectedConfig);
        }
        
        internal void SetGuiFromConfig(ReportAndEmailConfiguration config)
        {
            // IMPORTANT
            // If we are not triggered from the main thread then we want to invoke ourselves correctly on that thread!!!!
            if (this.InvokeRequired)
            {
                SetGuiFromConfigDel del = new SetGuiFromConfigDel(SetGuiFromConfig);
                // Invoke blocks the worker thread until the UI thread has run SetGuiFromConfig
                // with the same config.
                this.Invoke(del, new object[] { config });
                return;
            }

            // Only update if we're passed a valid config
            if (config != null)
            {
                // Clear the event handlers so that change events do not get triggered
                DisableConfigurationChangedEvents();

                textReportName.Text = config.ReportConfiguration.ReportName;
                dtReportTime.Value = config.EmailConfiguration.SchedulerStartTime;
                cboFrequency.SelectedItem = config.EmailConfiguration.ReportFrequency;

                textEmailFrom.Text = config.EmailConfiguration.SenderEmailAddress;

                // Clearing the grid raises RowsRemoved, but the handler is detached at this point,
                // so it reports no change.
                dgvRecipientList.Rows.Clear();

                List<string> recipients = config.EmailConfiguration.RecipientEmailAddresses;
                foreach (string recipient in recipients)
                {
                    dgvRecipientList.Rows.Add(new string[] { recipient });
                }
                
                // Handlers are reattached only in the non-null branch. For a null config, they
                // keep whatever state they had before.
                EnableConfigurationChangedEvents();
            }
        }

        void OnConfigurationChanged(object sender, EventArgs e)
        {
            if (this.configurationControl != null)
            {
                this.configurationControl.ConfigurationChanged();
            }
        }
        
        /// <summary>
        /// Any committed cell edit in the recipient grid counts as a configuration change,
        /// including edits to the new row.
        /// </summary>
        void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (this.configurationControl != null)
            {
                this.configurationControl.ConfigurationChanged();
            }
        }

        void OnRecipientRowRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // A removed row past the rows left is the new-row placeholder, which Mono's grid
            // removes and adds again whenever it binds, as when its window is created: no edit.
            if (this.configurationControl != null && e.RowIndex < dgvRecipientList.Rows.Count)
            {
                this.configurationControl.ConfigurationChanged();
            }
        }

        #endregion
        #region Configuration Read From The GUI

        /// <summary>
        /// The method returns false if any check fails. All checks still run, so every faulty field
        /// gets its own error mark. Focus ends on the last failing field in check order: grid, then
        /// sender, then report name.
        /// </summary>
        public bool ValidateControl()
        {
            bool status = true;

            this.errorProvider.Clear();

            // The count includes the grid's new-row placeholder, so a count of one or less means
            // no recipient has been entered.
            if (dgvRecipientList.Rows.Count <= 1)
            {
                status = false;
                errorProvider.SetError(dgvRecipientList, Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorRecipientListBlank);
                dgvRecipientList.Focus();
            }
            else
            {
                List<string> recipientAddresses = new List<string>();
                StringBuilder invalidEmailAddresses = new StringBuilder();
                StringBuilder duplicateEmailAddresses = new StringBuilder();
                int errorRowIndex = -1;
                int duplicateRowIndex = -1;
                foreach (DataGridViewRow row in dgvRecipientList.Rows)
                {
                    // The placeholder row and cells never filled are null and are skipped.
                    if (row.Cells[0].Value != null)
                    {
                        string emailAddress = row.Cells[0].Value.ToString();
                        if (!IsValidEmailAddress(emailAddress))
                        {
                            if (errorRowIndex == -1)
                            {
                                errorRowIndex = row.Index;
                            }
                            invalidEmailAddresses.Append(string.Format("   {0}\r\n", emailAddress));
                            status = false;
                        }
                        // Duplicates are matched on upper-cased text, so two rows that differ only
                        // in letter case count as duplicates. The first occurrence is stored and
                        // each later one is listed.
                        if (recipientAddresses.Contains(emailAddress.ToUpper()) == true)
                        {
                            if (duplicateRowIndex == -1)
                            {
                                duplicateRowIndex = row.Index;
                            }
                            duplicateEmailAddresses.Append(string.Format("   {0}\r\n", emailAddress));
                            status = false;
                        }
                        else
                        {
                            recipientAddresses.Add(emailAddress.ToUpper());
                        }
                    }
                }

                // Only one message fits on the grid's error mark. Invalid addresses win over
                // duplicates, and the current cell jumps to the first row of the reported kind.
                if (invalidEmailAddresses.Length > 0)
                {
                    errorProvider.SetError(dgvRecipientList, string.Format(Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorEmailAddressesInvalid, invalidEmailAddresses.ToString()));
                    dgvRecipientList.Focus();
                    dgvRecipientList.CurrentCell = dgvRecipientList.Rows[errorRowIndex].Cells[0];
                }
                else if (duplicateEmailAddresses.Length > 0)
                {
                    errorProvider.SetError(dgvRecipientList, string.Format(Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorDuplicateAddresses, duplicateEmailAddresses.ToString()));
                    dgvRecipientList.Focus();
                    dgvRecipientList.CurrentCell = dgvRecipientList.Rows[duplicateRowIndex].Cells[0];
                }
            }

            if (string.IsNullOrEmpty(textEmailFrom.Text))
            {
                status = false;
                errorProvider.SetError(textEmailFrom, Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorEmailSenderBlank);
                textEmailFrom.Focus();
            }
            else if (ReportDetailsControl.IsValidEmailAddress(textEmailFrom.Text) == false)
            {
                status = false;
                errorProvider.SetError(textEmailFrom, string.Format(Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorEmailAddressInvalid, textEmailFrom.Text));
                textEmailFrom.Focus();
            }
            
            if (string.IsNullOrEmpty(textReportName.Text))
            {
                status = false;
                errorProvider.SetError(textReportName, Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorReportNameBlank);
                textReportName.Focus();
            }
            else if (this.configurationControl.IsDuplicateReportName(textReportName.Text) == true)
            {
                status = false;
                errorProvider.SetError(textReportName, string.Format(Properties.EmailConfigurationControlResources.ReportConfigurationValidationErrorDuplicateReportName, textReportName.Text));
                textReportName.Focus();
            }

            return status;
        }

        /// <summary>
        /// Copies the fields into config in place, and the recipient list is rebuilt from the grid.
        /// Callers normally run ValidateControl first.
        /// </summary>
        internal void UpdateConfigFromGui(ReportAndEmailConfiguration config)
        {
            config.ReportConfiguration.ReportName = textReportName.Text;
            config.EmailConfiguration.SchedulerStartTime = dtReportTime.Value;
            
            // With nothing selected in the combo, the config keeps its previous frequency.
            if ( cboFrequency.SelectedItem != null)
                config.EmailConfiguration.ReportFrequency = (Frequency) cboFrequency.SelectedItem;
            config.EmailConfiguration.SenderEmailAddress = textEmailFrom.Text;

            config.EmailConfiguration.RecipientEmailAddresses.Clear();
            foreach (DataGridViewRow row in dgvRecipientList.Rows)
            {
                // Cell values are cast straight to string, so cells are expected to hold strings
                // or null. Null and empty values, such as the placeholder row or blanked cells,
                // are left out.
                string recipientEmailAddress = (string)row.Cells[0].Value;
                if (!String.IsNullOrEmpty(recipientEmailAddress))
                {
                    config.EmailConfiguration.RecipientEmailAddresses.Add(recipientEmailAddress);
                }
            }
        }

        public void ResetContents()
        {
            if (this.InvokeRequired)
            {
                // This runs again on the UI thread, the same way SetGuiFromConfig does.
                this.Invoke(new SelvoVan.CommonClasses.GenericDelegate(this.ResetContents));
                return;
            }

            // Clearing the fields is no change of the user's: the handlers stay detached until the
            // next SetGuiFromConfig.
            DisableConfigurationChangedEvents();
            this.textReportName.Text = string.Empty;
            this.textEmailFrom.Text = string.Empty;
            // Time and frequency are not reset, so they keep their last values until the next
            // SetGuiFromConfig.
            this.dgvRecipientList.Rows.Clear();
        }

        #endregion
        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The components container owns the ErrorProvider, so disposing the container releases
            // it as well.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDetailsControl));
            this.buttonSendTest = new System.Windows.Forms.Button();
            this.labelRecipientList = new System.Windows.Forms.Label();
            this.textEmailFrom = new System.Windows.Forms.TextBox();
            this.labelEmailFrom = new System.Windows.Forms.Label();
            this.textReportName = new System.Windows.Forms.TextBox();
            this.labelFrequency = new System.Windows.Forms.Label();
            this.labelReportName = new System.Windows.Forms.Label();
            this.cboFrequency = new System.Windows.Forms.ComboBox();
            this.labelReportTime = new System.Windows.Forms.Label();
            this.dtReportTime = new System.Windows.Forms.DateTimePicker();
            this.dgvRecipientList = new System.Windows.Forms.DataGridView();
            this.columnEmailAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRecipientList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSendTest
            // 
            resources.ApplyResources(this.buttonSendTest, "buttonSendTest");
            this.buttonSendTest.Name = "buttonSendTest";
            this.buttonSendTest.Click += new System.EventHandler(this.buttonSendTest_Click);
            // 
            // labelRecipientList
            // 
            resources.ApplyResources(this.labelRecipientList, "labelRecipientList");
            this.labelRecipientList.Name = "labelRecipientList";
            // 
            // textEmailFrom
            // 
            resources.ApplyResources(this.textEmailFrom, "textEmailFrom");
            this.textEmailFrom.Name = "textEmailFrom";
            // 
            // labelEmailFrom
            // 
            resources.ApplyResources(this.labelEmailFrom, "labelEmailFrom");
            this.labelEmailFrom.Name = "labelEmailFrom";
            // 
            // textReportName
            // 
            resources.ApplyResources(this.textReportName, "textReportName");
            this.textReportName.BackColor = System.Drawing.SystemColors.Window;
            this.textReportName.Name = "textReportName";
            // 
            // labelFrequency
            // 
            resources.ApplyResources(this.labelFrequency, "labelFrequency");
            this.labelFrequency.Name = "labelFrequency";
            // 
            // labelReportName
            // 
            resources.ApplyResources(this.labelReportName, "labelReportName");
            this.labelReportName.Name = "labelReportName";
            // 
            // cboFrequency
            // 
            this.cboFrequency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboFrequency, "cboFrequency");
            this.cboFrequency.Name = "cboFrequency";
            // 
            // labelReportTime
            // 
            resources.ApplyResources(this.labelReportTime, "labelReportTime");
            this.labelReportTime.Name = "labelReportTime";
            // 
            // dtReportTime
            // 
            this.dtReportTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            resources.ApplyResources(this.dtReportTime, "dtReportTime");
            this.dtReportTime.Name = "dtReportTime";
            this.dtReportTime.ShowUpDown = true;
            // 
            // dgvRecipientList
            // 
            resources.ApplyResources(this.dgvRecipientList, "dgvRecipientList");
            this.dgvRecipientList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRecipientList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnEmailAddress});
            this.dgvRecipientList.Name = "dgvRecipientList";
            this.dgvRecipientList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvRecipientList.SelectionChanged += new System.EventHandler(this.dgvRecipientList_SelectionChanged);
            // 
            // columnEmailAddress
            // 
            resources.ApplyResources(this.columnEmailAddress, "columnEmailAddress");
            this.columnEmailAddress.Name = "columnEmailAddress";
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkRate = 500;
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // ReportDetailsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.dgvRecipientList);
            this.Controls.Add(this.buttonSendTest);
            this.Controls.Add(this.labelRecipientList);
            this.Controls.Add(this.textEmailFrom);
            this.Controls.Add(this.labelEmailFrom);
            this.Controls.Add(this.textReportName);
            this.Controls.Add(this.labelFrequency);
            this.Controls.Add(this.labelReportName);
            this.Controls.Add(this.cboFrequency);
            this.Controls.Add(this.labelReportTime);
            this.Controls.Add(this.dtReportTime);
            this.DoubleBuffered = true;
            this.Name = "ReportDetailsControl";
            ((System.ComponentModel.ISupportInitialize)(this.dgvRecipientList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Event data that carries a single configuration. Config can be replaced after construction.
    /// </summary>
    public class ReportAndEmailConfigurationEventArgs : EventArgs
    {

        ReportAndEmailConfiguration config;
        public ReportAndEmailConfiguration Config
        {
            get { return this.config; }
            set { this.config = value; }
        }

        /// <summary>
        /// The argument is stored through the Config setter without checks, so null is accepted.
        /// </summary>
        public ReportAndEmailConfigurationEventArgs(ReportAndEmailConfiguration config)
        {
            Config = config;
        }
    }
}

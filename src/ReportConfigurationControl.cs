/*
 * Hosts a report list beside a details pane in a split container and drives adding, editing,
 * deleting, resetting and test-mailing report email configurations. Each server action gets a
 * message ID from PrepareToSendRequest and then calls a Client method. The answer arrives later
 * through the Client events wired in WireClientEvents, possibly on another thread, so several
 * methods marshal to the UI thread through Invoke. The addMode, editMode and resetMode flags carry
 * the user's intent from a request to its later reply. The splitter position is read from user
 * settings at construction and saved when the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net.Mail;
using System.Windows.Forms;
using System.Threading;
using System.Xml.Serialization;
using SelvoVan.AEReportsClient;
using SelvoVan.AEReportsAPI;
using SelvoVan.AEReportsXML;
using System.Drawing.Design;
using System.Globalization;
using SelvoVan.CommonClasses;
using SelvoVan.EmailConfigurationControl.Properties;

namespace SelvoVan.EmailConfigurationControl
{
    public class ReportConfigurationControl : LockableUserControl
    {
        private IContainer components;
        private SplitContainer splitContainer;
        private ReportListControl reportListControl;
        private ReportDetailsControl reportDetailsControl;
        /// <summary>
        /// Set while a new entry exists only locally. ConfigurationChanged then sends no lock
        /// request, and ResetChanges deletes the entry from the list instead of asking the server
        /// to unlock. ApplyChanges and ResetChanges clear it.
        /// </summary>
        private bool addMode;
        /// <summary>
        /// Set by the edit command so that, once the lock reply shows IsLocked,
        /// Client_OnLockReportEvent opens the template editor. ApplyChanges and ResetChanges clear
        /// it.
        /// </summary>
        private bool editMode;
        /// <summary>
        /// Set by ResetChanges before it sends an unlock request. A later lock event with the
        /// Locked flag reloads the details pane and clears it.
        /// </summary>
        private bool resetMode;
        /// <summary>
        /// Culture of the thread that built the control, reapplied inside client callbacks that may
        /// run on other threads.
        /// </summary>
        private CultureInfo cultureInfo;
        /// <summary>
        /// Must be assigned before SendTestEmail runs, because that method validates this control
        /// and reads its SMTP settings without a null check.
        /// </summary>
        private SMTPConfigurationControl smtpConfigurationControl;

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ReportConfigurationControl));
            splitContainer = new SplitContainer();
            reportListControl = new ReportListControl();
            reportDetailsControl = new ReportDetailsControl();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // splitContainer
            // 
            splitContainer.AccessibleDescription = null;
            splitContainer.AccessibleName = null;
            resources.ApplyResources(splitContainer, "splitContainer");
            splitContainer.BackgroundImage = null;
            splitContainer.Font = null;
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.AccessibleDescription = null;
            splitContainer.Panel1.AccessibleName = null;
            resources.ApplyResources(splitContainer.Panel1, "splitContainer.Panel1");
            splitContainer.Panel1.BackgroundImage = null;
            splitContainer.Panel1.Controls.Add(reportListControl);
            splitContainer.Panel1.Font = null;
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.AccessibleDescription = null;
            splitContainer.Panel2.AccessibleName = null;
            resources.ApplyResources(splitContainer.Panel2, "splitContainer.Panel2");
            splitContainer.Panel2.BackgroundImage = null;
            splitContainer.Panel2.Controls.Add(reportDetailsControl);
            splitContainer.Panel2.Font = null;
            // 
            // reportListControl
            // 
            reportListControl.AccessibleDescription = null;
            reportListControl.AccessibleName = null;
            resources.ApplyResources(reportListControl, "reportListControl");
            reportListControl.BackgroundImage = null;
            reportListControl.Font = null;
            reportListControl.Name = "reportListControl";
            // 
            // reportDetailsControl
            // 
            reportDetailsControl.AccessibleDescription = null;
            reportDetailsControl.AccessibleName = null;
            resources.ApplyResources(reportDetailsControl, "reportDetailsControl");
            reportDetailsControl.BackgroundImage = null;
            reportDetailsControl.Font = null;
            reportDetailsControl.Name = "reportDetailsControl";
            // 
            // ReportConfigurationControl
            // 
            AccessibleDescription = null;
            AccessibleName = null;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = null;
            Controls.Add(splitContainer);
            Font = null;
            Name = "ReportConfigurationControl";
            Controls.SetChildIndex(splitContainer, 0);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        public SMTPConfigurationControl SmtpConfigurationControl
        {
            get { return smtpConfigurationControl; }
            set { smtpConfigurationControl = value; }
        }

        public ReportConfigurationControl()
        {
            // Child controls must exist before ReadSettings sets the splitter and before their
            // events are wired below.
            InitializeComponent();
            ReadSettings();
            // Saving on Disposed keeps the last splitter position the user chose for the next
            // session.
            Disposed += ReportConfigurationControl_Disposed;
            reportDetailsControl.ConfigurationControl = this;
            reportListControl.OnRowSelected += reportListControl_OnRowSelected;
            reportListControl.OnAddNew += reportListControl_OnAddNew;
            reportListControl.OnDelete += reportListControl_OnDelete;
            reportListControl.OnEdit += reportListControl_OnEdit;
            cultureInfo = Thread.CurrentThread.CurrentCulture;
            UpdateGuiState();
        }

        private void ReadSettings()
        {
            // Uses the user-scoped SplitterDistance setting, whose default is 151.
            splitContainer.SplitterDistance = Settings.Default.SplitterDistance;
        }

        private void WriteSettings()
        {
            Settings.Default.SplitterDistance = splitContainer.SplitterDistance;
            // Save writes the user-scoped value so ReadSettings sees it next time.
            Settings.Default.Save();
        }

        void ReportConfigurationControl_Disposed(object sender, EventArgs e)
        {
            WriteSettings();
        }

        void reportListControl_OnEdit(object sender, EventArgs e)
        {
            // Only records the intent; the template editor opens when the lock reply arrives in
            // Client_OnLockReportEvent.
            editMode = true;
            string messageId;
            if (PrepareToSendRequest(out messageId))
                Client.SetReportLock(SelectedConfiguration.ReportConfiguration.ReportId.ToString(), messageId,
                                     LockCommand.Lock);
        }

        public override void UpdateGuiState()
        {
            // Callers include client callbacks on worker threads, so the work is re-run on the UI
            // thread.
            if (InvokeRequired)
            {
                Invoke(new GenericDelegate(UpdateGuiState));
                return;
            }

            base.UpdateGuiState();

            reportListControl.UpdateGuiState();

            // With no selection, the details pane keeps whatever Enabled state it already had.
            if (SelectedConfiguration != null)
            {
                // If the selected configuration is locked by someone else,
                // don't let this user edit it
                if (SelectedConfiguration.ReportConfiguration.ConfigurationLock.IsLocked &&
                    !IsUserMe(SelectedConfiguration.ReportConfiguration.ConfigurationLock.LockOwner))
                    reportDetailsControl.Enabled = false;
                else
                    reportDetailsControl.Enabled = true;
            }
        }

        void reportListControl_OnRowSelected(object sender, EventArgs e)
        {
            // When a new row is selected, set the report details to the
            // selected control
            reportDetailsControl.UpdateGuiContent();

            UpdateGuiState();
        }

        /// <summary>
        /// Adding is purely local: the list is frozen and the control locks itself, and nothing
        /// reaches the server until ApplyChanges sends SetConfigurationReport.
        /// </summary>
        void reportListControl_OnAddNew(object sender, EventArgs e)
        {
            addMode = true;
            reportListControl.Enabled = false;
            SelfLock();
            reportDetailsControl.SetGuiFromConfig(SelectedConfiguration);
            UpdateGuiState();
        }

        void reportListControl_OnDelete(object sender, EventArgs e)
        {
            if (SelectedConfiguration == null)
                return;

            string messageId;
            if (PrepareToSendRequest(out messageId))
                // When we delete we don't have to lock it first since it will no longer exist to anyone else
                Client.DeleteConfigurationReport(messageId, SelectedConfiguration.ReportConfiguration.ReportId);
        }

        public delegate void SetGuiFromConfigDel(AEReportsEmailConfiguration config);

        /// <summary>
        /// Only the list is refreshed here; the details pane follows when a row-selected event
        /// reaches reportListControl_OnRowSelected.
        /// </summary>
        public void SetGuiFromConfig(AEReportsEmailConfiguration config)
        {
            if (InvokeRequired)
            {
                Invoke(new SetGuiFromConfigDel(SetGuiFromConfig), new Object[] { config });
                return;
            }

            reportListControl.SetGuiFromConfig(config);
        }

        public ReportAndEmailConfiguration SelectedConfiguration
        {
            // Comes straight from the list and is null when no row is selected, so callers that
            // dereference it rely on a selection existing.
            get { return reportListControl.SelectedConfiguration; }
        }

        void Client_OnEmailTestResponse(object sender, SendEmailTestResponseEventArgs e)
        {
            // Thread hack to get around Windows reporting error "This function or resource may not be available for the localization setting of the operating system"
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;

            // The cursor and Enabled are restored only for a reply whose message ID
            // Transaction.Finish was still tracking. SendTestEmail had disabled the whole control.
            // The result box appears for every reply.
            if (Transaction.Finish(e.MessageId))
            {
                TSSetCursor(Cursors.Default);
                TSSetEnabled(true);
            }

            if (e.MsgStatus.Status == Status.Success)
                MessageBox.Show(EmailConfigurationControlResources.EmailTestSucceeded,
                                EmailConfigurationControlResources.EmailTestCaption, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            else
                MessageBox.Show(
                    String.Format(EmailConfigurationControlResources.EmailTestFailed, e.MsgStatus.Text),
                    EmailConfigurationControlResources.EmailTestCaption, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Sets Enabled on the UI thread, however the callback thread arrived.
        /// </summary>
        private void TSSetEnabled(bool enabled)
        {
            if (InvokeRequired)
            {
                Invoke(new GenericDelegate<bool>(TSSetEnabled), new object[] { enabled });
                return;
            }

            Enabled = enabled;
        }

        /// <summary>
        /// Returns true if the specified report name is a duplicate.  Used for validation.
        /// </summary>
        /// <param name="reportName"></param>
        /// <returns></returns>
        internal bool IsDuplicateReportName(string reportName)
        {
            return reportListControl.IsDuplicateReportName(reportName);
        }

        /// <summary>
        /// Called by the details pane through its ConfigurationControl link. Outside add mode, the
        /// first change asks the server to lock the selected entry. A new entry is already
        /// self-locked and not yet on the server, so add mode skips the request.
        /// </summary>
        internal void ConfigurationChanged()
        {
            if (addMode)
                return;

            string messageId;
            if (PrepareToSendRequest(out messageId))
                Client.SetReportLock(reportListControl.SelectedConfiguration.ReportConfiguration.ReportId.ToString(),
                                     messageId,
                                     LockCommand.Lock);
        }

        protected override void WireClientEvents()
        {
            base.WireClientEvents();
            // These three handlers add to whatever base.WireClientEvents subscribes.
            Client.OnLockReportEvent += Client_OnLockReportEvent;
            Client.OnGetConfigurationReportUpdate += Client_OnGetConfigurationReportUpdate;
            Client.OnEmailTestResponse += Client_OnEmailTestResponse;
        }

        void Client_OnGetConfigurationReportUpdate(object sender, GetConfigurationReportUpdateEventArgs e)
        {
            // Thread hack to get around Windows reporting error "This function or resource may not be available for the localization setting of the operating system"
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;

            if (Transaction.Finish(e.MessageId))
            {
                TSSetCursor(Cursors.Default);
            }

            // On failure the list is left as it was, and only the server's status text is shown.
            if (e.Status.Status != Status.Success)
            {
                MessageBox.Show(
                    string.Format(EmailConfigurationControlResources.ReportConfigurationUpdateFailed, e.Status.Text),
                    EmailConfigurationControlResources.ConfigurationLockedCaption, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }


            // A returned configuration without email settings also clears the details pane before
            // the list is refreshed.
            if (e.Config.EmailConfiguration == null)
                reportDetailsControl.ResetContents();

            reportListControl.SetGuiFromConfig(e.Config);
            UpdateGuiState();
        }

        delegate bool EditTemplateDel();

        /// <summary>
        /// Runs on the UI thread through Invoke. A null result from the list means no template
        /// editor opened. ResetChanges(false) then rolls back without asking, which outside add
        /// mode sets resetMode and sends an unlock request.
        /// </summary>
        private bool EditTemplate()
        {
            if (reportListControl.EditTemplate() == null)
            {
                // failed to open or create a template, so we already finished the edit
                ResetChanges(false);
                return false;
            }

            return true;
        }

        void Client_OnLockReportEvent(object sender, LockEventArgs e)
        {
            if (Transaction.Finish(e.MessageId))
            {
                TSSetCursor(Cursors.Default);

                // The editor opens only for a tracked reply while an edit is pending and the
                // IsLocked flag is set. If it fails to open, the handler returns early, and the
                // rollback's own unlock reply updates the lock state later.
                if (editMode && (e.LockState & LockState.IsLocked) != 0)
                {
                    // Open up the template for editing
                    var result = (bool)Invoke(new EditTemplateDel(EditTemplate));
                    if (!result) // Failed to open a template editor
                        return;
                }
            }

            // If lock is against our configuration and our intent is just to reset (rollback)
            if (((e.LockState & LockState.Locked) != 0) && resetMode)
            {
                resetMode = false;
                ResetControl();
            }

            UpdateLockState(e);
            UpdateGuiState();
        }

        private void ResetControl()
        {
            // Rebuilds the details pane from the selected entry, discarding unsaved edits in the
            // pane.
            reportDetailsControl.SetGuiFromConfig(SelectedConfiguration);
        }

        public delegate void UpdateLockStateDel(LockEventArgs lockEvent);

        public override void UpdateLockState(LockEventArgs lockEvent)
        {
            if (InvokeRequired)
            {
                Invoke(new UpdateLockStateDel(UpdateLockState), new object[] { lockEvent });
                return;
            }

            // Lock events for an unselected entry, or while none is selected, still reach the
            // list through UpdateLockState, not the details pane.
            if (SelectedConfiguration != null &&
                string.Compare(lockEvent.ConfigurationId,
                               SelectedConfiguration.ReportConfiguration.ReportId.ToString()) == 0)
            {
                base.UpdateLockState(lockEvent);

                // Freezing the list while this control holds a lock stops the selection from
                // moving away from the entry being edited.
                reportListControl.Enabled = !IsLocked;
                // The details pane stays usable when the event's user is this user, or when the
                // LockedByOther flag is clear. For example, LockedByOther set by another user
                // disables it.
                reportDetailsControl.Enabled = IsUserMe(lockEvent.User) || (lockEvent.LockState & LockState.LockedByOther) == 0;
            }

            reportListControl.UpdateLockState(lockEvent);
        }

        protected override void ApplyChanges()
        {
            // If control not validated, bail out
            if (!reportDetailsControl.ValidateControl())
                return;

            addMode = false;
            editMode = false;
            string messageId;
            if (PrepareToSendRequest(out messageId))
                Client.SetConfigurationReport(GetConfigFromGui(SelectedConfiguration), messageId);
        }

        protected override void ResetChanges(bool showConfirmation)
        {
            // Answering No leaves every flag and the details pane unchanged.
            if (showConfirmation &&
                DialogResult.No ==
                MessageBox.Show(
                    String.Format(EmailConfigurationControlResources.ReportResetConfirmation,
                                  SelectedConfiguration.ReportConfiguration.ReportName), EmailConfigurationControlResources.ResetConfigurationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;

            editMode = false;

            // If we are in "add" mode, then resetting changes means deleting the new configuration
            if (addMode)
            {
                addMode = false;
                reportListControl.Enabled = true;
                reportDetailsControl.ResetContents();
                // Removes the unsaved entry from the list, then undoes the self-lock taken in
                // reportListControl_OnAddNew.
                reportListControl.DeleteConfig(SelectedConfiguration.ReportConfiguration.ReportId);
                SelfUnlock();
                UpdateGuiState();
                return;
            }

            // Set before the request so the unlock reply in Client_OnLockReportEvent knows to
            // reload the details pane.
            resetMode = true;
            string messageId;
            if (PrepareToSendRequest(out messageId))
                Client.SetReportLock(SelectedConfiguration.ReportConfiguration.ReportId.ToString(), messageId,
                                     LockCommand.Unlock);
            else
                MessageBox.Show(EmailConfigurationControlResources.ResetChangesFailed,
                                EmailConfigurationControlResources.ConfigurationLockedCaption, MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
        }

        private ReportAndEmailConfiguration GetConfigFromGui(ReportAndEmailConfiguration originalConfiguration)
        {
            // Builds a new configuration from the selected one and lets the details pane write its
            // fields into that new object, which is what gets sent.
            var configuration = new ReportAndEmailConfiguration(originalConfiguration);

            reportDetailsControl.UpdateConfigFromGui(configuration);

            return configuration;
        }

        internal void SendTestEmail()
        {
            // Send email test request
            // Make sure SMTP control is valid
            if (!SmtpConfigurationControl.ValidateControl())
            {
                // Stops before disabling the control, so invalid SMTP settings leave the UI
                // usable.
                MessageBox.Show(EmailConfigurationControlResources.SmtpSettingsInvalid,
                                EmailConfigurationControlResources.SmtpSettingsInvalidCaption, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // Disable all controls and wait for response
            Enabled = false;

            string messageId;
            if (PrepareToSendRequest(out messageId))
                Client.SendEmailTest(messageId, GetConfigFromGui(SelectedConfiguration),
                                     SmtpConfigurationControl.GetConfigFromGui());
            else
                // No request went out, so no reply will enable the controls again.
                Enabled = true;
        }

        public void ResetLockStateOnLostConnection()
        {
            // Clears this control's own lock and every lock shown in the list, because lock
            // replies can no longer arrive.
            SelfUnlock();
            reportListControl.ResetLockStateOnLostConnection();
            UpdateGuiState();
        }
    }
}

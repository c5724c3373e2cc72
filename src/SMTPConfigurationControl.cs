/*
 * Edits SMTP server settings (server name, port and optional user name and password) and
 * coordinates editing with a configuration lock through Client. Server data arrives in
 * Client_OnGetConfigurationSMTPUpdate and is loaded by SetGuiFromConfig with the change handlers
 * detached. A later edit fires OnConfigurationChanged, which asks for the lock through GetLock.
 * Lock replies go through Client_OnLockSmtpEvent to UpdateLockState, which sets ControlsEnabled.
 * ApplyChanges and the test button validate the fields, then send GetConfigFromGui. A reset sends
 * an unlock and, once ResetAccept arrives, reloads the last received settings kept in config.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelvoVan.AEReportsXML;
using SelvoVan.EmailConfigurationControl.Properties;
using SelvoVan.AEReportsAPI;
using SelvoVan.CommonClasses;
using System.Globalization;
using System.Threading;

namespace SelvoVan.EmailConfigurationControl
{
    public partial class SMTPConfigurationControl : LockableUserControl
    {
        /// <summary>
        /// One dialog instance serves every test send; its EmailTo and EmailFrom are read only
        /// after it returns OK.
        /// </summary>
        FormTestSMTPSettings dlg = new FormTestSMTPSettings();
        public SMTPConfigurationControl()
        {
            InitializeComponent();
            // The handler is kept in a field so EnableConfigurationChangedEvents and
            // DisableConfigurationChangedEvents add and remove the same delegate.
            configurationChanged = OnConfigurationChanged;
            // The culture is captured here, and each client callback copies it to its own thread
            // before formatting resource strings or showing messages.
            cultureInfo = Thread.CurrentThread.CurrentCulture;
            UpdateGuiState();
        }

        #region Constants

        public const int MinimumPortValue = 0;
        public const int MaximumPortValue = 65535;

        #endregion

        #region Delegates

        public delegate void SetGuiFromConfigDel(SmtpServerConfiguration smtpServerConfiguration);

        #endregion

        #region ControlPublicMethods

        /// <summary>
        /// Runs again on the UI thread when called from elsewhere. When User is empty, the caption
        /// is the plain one; otherwise it names the lock owner in italics.
        /// </summary>
        public override void UpdateGuiState()
        {
            if (InvokeRequired)
            {
                Invoke(new GenericDelegate(UpdateGuiState));
                return;
            }
            groupBoxServerConfiguration.Text = string.IsNullOrEmpty(User) ?
                                                    EmailConfigurationControlResources.SmtpServerConfigurationGroupBoxCaption :
                                                    string.Format(EmailConfigurationControlResources.SmtpServerConfigurationGroupBoxCaptionLocked,
                                                                  EmailConfigurationControlResources.SmtpServerConfigurationGroupBoxCaption, User);
            // An empty User or this user's own lock gives black; a lock held by another user gives
            // red.
            groupBoxServerConfiguration.ForeColor = string.IsNullOrEmpty(User) || IsUserMe(User) ? Color.Black : Color.Red;
            groupBoxServerConfiguration.Font = string.IsNullOrEmpty(User) ?
                                                    Font :
                                                    italicFont ?? (italicFont = new Font(Font, FontStyle.Italic));
            UpdateEnabled();
            base.UpdateGuiState();
        }

        /// <summary>
        /// The panel follows ControlsEnabled. Focus returns to the control whose edit caused the
        /// lock request, and only once, because focusControl is then cleared.
        /// </summary>
        void UpdateEnabled()
        {
            panelMain.Enabled = ControlsEnabled;
            if (ControlsEnabled && focusControl != null)
            {
                focusControl.Focus();
                focusControl = null;
            }
            // The credential boxes and their labels are enabled only while authentication is
            // ticked, and only as long as the whole panel is enabled.
            textUserName.Enabled = textPassword.Enabled = labelUserName.Enabled = labelPassword.Enabled = checkUseAuthentication.Checked;
        }

        public void SetGuiFromConfig(SmtpServerConfiguration smtpServerConfiguration)
        {
            if (InvokeRequired)
            {
                Invoke(new SetGuiFromConfigDel(SetGuiFromConfig), smtpServerConfiguration);
                return;
            }
            // Handlers are detached while the fields are filled, so loading server data is not
            // treated as a user edit that asks for the lock.
            DisableConfigurationChangedEvents();
            config = smtpServerConfiguration;
            textSMTPServer.Text = smtpServerConfiguration.ServerName;
            numericTextBoxPort.Value = smtpServerConfiguration.Port;
            // Authentication counts as on exactly when UserName is non-empty. When it is empty,
            // the credential boxes keep their earlier text, but GetConfigFromGui ignores that text
            // while the box is unticked.
            checkUseAuthentication.Checked = !string.IsNullOrEmpty(smtpServerConfiguration.UserName);
            if (checkUseAuthentication.Checked)
            {
                textUserName.Text = smtpServerConfiguration.UserName;
                textPassword.Text = smtpServerConfiguration.Password;
            }

            // A locked configuration is passed on as ConfigurationUnLockedByOwner with its owner,
            // and an unlocked one as UpdateSuccessful. UpdateLockState turns this into
            // ControlsEnabled before the display is refreshed.
            UpdateLockState(new LockEventArgs(config.ConfigurationLock.LockOwner,
              (config.ConfigurationLock.IsLocked ? LockState.ConfigurationUnLockedByOwner : LockState.UpdateSuccessful)));

            EnableConfigurationChangedEvents();
            UpdateGuiState();
         
        }

        protected override void EnableConfigurationChangedEvents()
        {
            // Handlers already attached are detached first, so each stays attached once.
            DisableConfigurationChangedEvents();
            checkUseAuthentication.CheckedChanged += configurationChanged;
            textPassword.TextChanged += configurationChanged;
            textUserName.TextChanged += configurationChanged;
            textSMTPServer.TextChanged += configurationChanged;
            numericTextBoxPort.TextChanged += configurationChanged;
        }

        protected override void DisableConfigurationChangedEvents()
        {
            checkUseAuthentication.CheckedChanged -= configurationChanged;
            textPassword.TextChanged -= configurationChanged;
            textUserName.TextChanged -= configurationChanged;
            textSMTPServer.TextChanged -= configurationChanged;
            numericTextBoxPort.TextChanged -= configurationChanged;
        }

        /// <summary>
        /// The sender is remembered so that UpdateEnabled can give it focus back once the lock is
        /// granted and the controls are enabled again.
        /// </summary>
        void OnConfigurationChanged(object sender, EventArgs e)
        {
            focusControl = sender as Control;
            GetLock(string.Empty);
        }

        /// <summary>
        /// Builds a new settings object from the fields. UserName and Password are filled in only
        /// when authentication is ticked, which matches the test in SetGuiFromConfig when the
        /// settings are loaded back.
        /// </summary>
        public SmtpServerConfiguration GetConfigFromGui()
        {
            SmtpServerConfiguration toReturn = new SmtpServerConfiguration();

            toReturn.ServerName = textSMTPServer.Text;
            toReturn.Port = numericTextBoxPort.Value;
            if (checkUseAuthentication.Checked)
            {
                toReturn.UserName = textUserName.Text;
                toReturn.Password = textPassword.Text;
            }

            return toReturn;
        }

        protected override void ApplyChanges()
        {
            string messageId;
            // Validation runs first, so settings that fail it never reach PrepareToSendRequest or
            // the server.
            if (ValidateControl() && PrepareToSendRequest(out messageId))
            {
                Client.SetConfigurationSMTP(GetConfigFromGui(), messageId);
            }
        }

        /// <summary>
        /// Clears earlier error icons, then checks credentials, port and server in that order. Each
        /// failing check sets focus, so focus ends on the last one that fails. For example, a
        /// missing user name and a missing server leave focus on the server box.
        /// </summary>
        public bool ValidateControl()
        {
            bool toReturn = true;
            errorProvider.Clear();
            if (checkUseAuthentication.Checked)
            {
                bool invalidField = false;
                if (string.IsNullOrEmpty(textUserName.Text))
                {
                    toReturn = false;
                    errorProvider.SetError(textUserName, EmailConfigurationControlResources.SmtpServerConfigurationUserNameMissing);
                    textUserName.Focus();
                    invalidField = true;
                }
                if (string.IsNullOrEmpty(textPassword.Text))
                {
                    toReturn = false;
                    errorProvider.SetError(textPassword, EmailConfigurationControlResources.SmtpServerConfigurationPasswordMissing);
                    // The password box gets focus only if the user name check passed.
                    if (!invalidField)
                    {
                        textPassword.Focus();
                    }
                }
            }
            bool portValid = true;
            // Reading Value may throw on unparsable text; the catch treats that as an invalid
            // port. The range is inclusive, so 0 and 65535 pass and 70000 fails.
            try
            {
                if (numericTextBoxPort.Value < MinimumPortValue ||
                    numericTextBoxPort.Value > MaximumPortValue)
                {
                    portValid = false;
                }
            }
            catch
            {
                portValid = false;
            }
            finally
            {
                if (!portValid)
                {
                    toReturn = false;
                    errorProvider.SetError(numericTextBoxPort, string.Format(EmailConfigurationControlResources.SmtpServerConfigurationPortInvalid, MinimumPortValue,
                                            MaximumPortValue));
                    numericTextBoxPort.Focus();
                }
            }
            if (string.IsNullOrEmpty(textSMTPServer.Text))
            {
                toReturn = false;
                errorProvider.SetError(textSMTPServer, EmailConfigurationControlResources.SmtpServerConfigurationServerMissing);
                textSMTPServer.Focus();
            }

            return toReturn;
        }

        protected override void ResetChanges(bool showConfirmation)
        {
            // Answering No to the confirmation leaves both the fields and the lock untouched.
            if (showConfirmation &&
                DialogResult.No == MessageBox.Show(EmailConfigurationControlResources.SmtpServerResetConfirmation, EmailConfigurationControlResources.ResetConfigurationCaption, 
                                                   MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                return;
            }
            // The flag is set before the unlock goes out, so that Client_OnLockSmtpEvent reloads
            // the saved settings when ResetAccept arrives. If the request cannot be prepared, the
            // flag stays set.
            reset = true;
            string messageId;
            if (PrepareToSendRequest(out messageId))
            {
                Client.SetSMTPLock(messageId, LockCommand.UnLock);
            }
            else
            {
                MessageBox.Show(EmailConfigurationControlResources.ResetChangesFailed, EmailConfigurationControlResources.ConfigurationLockedCaption, 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        protected override void WireClientEvents()
        {
            // The base events are wired first, then the three SMTP-specific client events.
            base.WireClientEvents();
            Client.OnLockSmtpEvent += Client_OnLockSmtpEvent;
            Client.OnGetConfigurationSMTPUpdate += Client_OnGetConfigurationSMTPUpdate;
            Client.OnSMTPTestResponse += Client_OnSMTPTestResponse;
        }

        void Client_OnSMTPTestResponse(object sender, SendSMTPTestResponseEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;
            // When Finish accepts the reply's message id, the busy cursor is cleared and the
            // controls are enabled again. The test result is shown either way.
            if (Transaction.Finish(e.MessageId))
            {
                TSSetCursor(Cursors.Default);
                ControlsEnabled = true;
            }
            if (e.MsgStatus.Status == Status.OK)
            {
                MessageBox.Show(EmailConfigurationControlResources.SmtpServerConfigurationTestSucceeded, EmailConfigurationControlResources.SmtpTestCaption, 
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show(string.Format(EmailConfigurationControlResources.SmtpServerConfigurationTestFailed, e.MsgStatus.Text), 
                                EmailConfigurationControlResources.SmtpTestCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            UpdateGuiState();
        }

        void Client_OnGetConfigurationSMTPUpdate(object sender, GetConfigurationSMTPUpdateEventArgs e)
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = cultureInfo;
            // A non-OK status is reported only for a reply whose transaction Finish accepts.
            if (Transaction.Finish(e.MessageId))
            {
                if (e.Status.Status != Status.OK)
                {
                    MessageBox.Show(string.Format(EmailConfigurationControlResources.SmtpServerConfigurationLocked, e.Status.Text),
                                EmailConfigurationControlResources.SmtpServerConfigurationExceptionCaption,
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                TSSetCursor(Cursors.Default);
            }
            // LOCKED and LOST_CONNECTION replies keep the current fields. Every other status loads
            // e.Config, and that load also updates the lock state.
            if (e.Status.Status != Status.LOCKED && e.Status.Status != Status.LOST_CONNECTION)
            {
                SetGuiFromConfig(e.Config);
            }
         
            UpdateGuiState();
        }

        void Client_OnLockSmtpEvent(object sender, LockEventArgs e)
        {
            if (Transaction.Finish(e.MessageId))
            {
                TSSetCursor(Cursors.Default);
            }

            // Settings are reloaded only when the ResetAccept bit is set and this control itself
            // asked for the reset.
            if ((e.LockState & LockState.ResetAccept) != 0)
            {
                if (reset)
                {
                    ResetControl();
                }
            }

            UpdateLockState(e);
            UpdateGuiState();
        }

        public override void UpdateLockState(LockEventArgs lockEvent)
        {
            // Socket error events are dropped before the base class sees them, so the lock state
            // and ControlsEnabled keep their earlier values.
            if ((lockEvent.LockState & LockState.TCPSocketError) != 0)
            {
                return;
            }
            base.UpdateLockState(lockEvent);
            // Editing is allowed when the configuration is unlocked or when this user holds the
            // lock.
            ControlsEnabled = !IsLocked || IsUserMe(lockEvent.User);
            // Change handlers are attached again here after a reset. If SetGuiFromConfig already
            // attached them, they stay attached once.
            if ((lockEvent.LockState & LockState.ResetAccept) != 0)
            {
                EnableConfigurationChangedEvents();
            }
        }

        void ResetControl()
        {
            // The flag is cleared before reloading, so a later ResetAccept does not reload again
            // without a new reset request.
            reset = false;
            SetGuiFromConfig(config);
        }

        #endregion

        private void btnSendTestEmail_Click(object sender, EventArgs e)
        {
            string messageId;
            // Checks run in order: validation, then the address dialog, then request preparation.
            // A failed validation or a cancelled dialog sends nothing.
            if (ValidateControl() && 
                dlg.ShowDialog() == DialogResult.OK &&
                PrepareToSendRequest(out messageId))
            {
                Client.SendSMTPTest(messageId, GetConfigFromGui(), dlg.EmailTo, dlg.EmailFrom);
            }
        }

        #region ControlFieldsAndHelpers

        /// <summary>
        /// Set by ResetChanges and cleared by ResetControl.
        /// </summary>
        bool reset = false;
        /// <summary>
        /// The settings last loaded by SetGuiFromConfig, used by ResetControl to restore the
        /// fields.
        /// </summary>
        SmtpServerConfiguration config = null;
        EventHandler configurationChanged;
        /// <summary>
        /// The control whose edit last asked for the lock; UpdateEnabled gives it focus and then
        /// clears it.
        /// </summary>
        Control focusControl = null;
        // The caption's italic font, made once however often the display is updated.
        Font italicFont = null;
        CultureInfo cultureInfo;

        #endregion


        protected override void GetLock(string id)
        {
            base.GetLock(id);
            // IsLocked is read after base.GetLock. A lock is requested from the server only when
            // none is held; otherwise only the display is refreshed.
            if (!IsLocked)
            {
                string messageId;
                if (PrepareToSendRequest(out messageId))
                {
                    Client.SetSMTPLock(messageId, LockCommand.RequestLock);
                }
            }
            else
            {
                UpdateGuiState();
            }
        }

        protected override void UpdateLock(string id)
        {
            // A renewal uses a new GUID as its message id and does not go through
            // PrepareToSendRequest.
            Client.SetSMTPLock(Guid.NewGuid().ToString(), LockCommand.Renew);
        }

        /// <summary>
        /// Valid settings allow closing. For invalid ones, Yes keeps the control open and asks the
        /// caller to switch to it, No allows closing anyway, and Cancel keeps it open without
        /// switching.
        /// </summary>
        public bool CanClose(out bool switchToSMTPControl)
        {
            switchToSMTPControl = false;
            if (!ValidateControl())
            {
                DialogResult dr = MessageBox.Show(EmailConfigurationControlResources.SmtpSettingsInvalidClosing,
                                    EmailConfigurationControlResources.SmtpSettingsInvalidCaption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
                if (dr == DialogResult.Yes)
                {
                    switchToSMTPControl = true;
                    return false;
                }
                else if (dr == DialogResult.No)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        public void ResetLockStateOnLostConnection()
        {
            // Releases this control's own lock record first, so the refreshed caption and colour
            // no longer show it.
            SelfUnlock();
            UpdateGuiState();
        }
    }
}

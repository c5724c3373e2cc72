/*
 * Tests the SMTP server settings panel through its lock cycle. Typing into a field takes the
 * server lock; Apply validates, saves and releases it; Reset reloads the server's copy; and a lock
 * held by another operator disables the panel. Each test hosts a panel with its own client, while
 * a second client records the lock notices and saved settings it hears. A local SmtpListener
 * receives the test mails, and Ui.Answering and Ui.WithDialogs answer the message boxes and
 * dialogs the panel opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelvoVan.AEReportsAPI;
using SelvoVan.AEReportsClient;
using SelvoVan.AEReportsXML;
using SelvoVan.CommonControls;
using Xunit;

namespace SelvoVan.EmailConfigurationControl.Tests
{
    public class SmtpConfigurationControlTests
    {
        /// <summary>
        /// The group box captions for the free and locked states. Tests read the lock state by
        /// comparing against them.
        /// </summary>
        const string Caption = "SMTP Server Configuration";
        const string LockedCaption = "SMTP Server Configuration - Locked";

        /// <summary>
        /// Lock notices heard by the other operator. The LockedByOther bit marks a lock that this
        /// panel took.
        /// </summary>
        readonly List<LockEventArgs> othersLockNews = new List<LockEventArgs>();
        readonly List<GetConfigurationSMTPUpdateEventArgs> othersUpdates = new List<GetConfigurationSMTPUpdateEventArgs>();
        Client other;

        static SmtpServerConfiguration Settings(string server, int port, string user = null, string password = null)
        {
            return new SmtpServerConfiguration { ServerName = server, Port = port, UserName = user, Password = password };
        }

        /// <summary>Another operator's client, which records what the server tells it.</summary>
        void ConnectOtherOperator()
        {
            other = Ui.Connect(Ui.OtherOperator);
            other.OnLockSmtpEvent += (sender, e) => othersLockNews.Add(e);
            other.OnGetConfigurationSMTPUpdate += (sender, e) => othersUpdates.Add(e);
        }

        static SMTPConfigurationControl Panel(SmtpServerConfiguration settings)
        {
            // The panel is hosted before its settings are loaded, the opposite order to the report
            // tests' Panel helper.
            SMTPConfigurationControl panel = new SMTPConfigurationControl { Client = Ui.Connect() };
            Ui.Host(panel);
            panel.SetGuiFromConfig(settings);
            return panel;
        }

        static T Get<T>(SMTPConfigurationControl panel, string name)
        {
            return Ui.Get<T>(panel, name);
        }

        static string Error(SMTPConfigurationControl panel, string field)
        {
            return Get<ErrorProvider>(panel, "errorProvider").GetError(Get<Control>(panel, field));
        }

        static void Edit(SMTPConfigurationControl panel, string server)
        {
            // Typing into the server field is what starts an edit and asks for the lock. Pump lets
            // the work queued by the change run.
            Get<TextBox>(panel, "textSMTPServer").Text = server;
            Ui.Pump();
        }

        static void Reset(SMTPConfigurationControl panel, DialogResult answer)
        {
            // Clicks Reset and answers its confirmation with the given result. No keeps the edit.
            Ui.Answering(answer, () => Get<Button>(panel, "buttonReset").PerformClick());
        }

        [Fact]
        public void SetGuiFromConfig_fills_the_fields_GetConfigFromGui_reads_them_back_and_no_lock_is_asked()
        {
            Ui.Run(() =>
            {
                ConnectOtherOperator();
                // Loading fills every field, including the port as text, and takes no lock.
                // GetConfigFromGui returns the same four values.
                SMTPConfigurationControl panel = Panel(Settings("mail.example.com", 587, "mailer", "secret"));

                Assert.Equal("mail.example.com", Get<TextBox>(panel, "textSMTPServer").Text);
                Assert.Equal("587", Get<NumericTextBox>(panel, "numericTextBoxPort").Text);
                Assert.True(Get<CheckBox>(panel, "checkUseAuthentication").Checked);
                Assert.Equal("mailer", Get<TextBox>(panel, "textUserName").Text);
                Assert.Equal("secret", Get<TextBox>(panel, "textPassword").Text);
                SmtpServerConfiguration back = panel.GetConfigFromGui();
                Assert.Equal(new object[] { "mail.example.com", 587, "mailer", "secret" }, new object[] { back.ServerName, back.Port, back.UserName, back.Password });
                Assert.Empty(othersLockNews);
                Assert.False(Get<Button>(panel, "buttonApply").Enabled);
            });
        }

        [Fact]
        public void An_edit_takes_the_lock_and_Apply_validates_saves_and_releases_it()
        {
            Ui.Run(() =>
            {
                ConnectOtherOperator();
                SMTPConfigurationControl panel = Panel(Settings("mail.example.com", 25));
                Edit(panel, "smtp.example.com");

                Assert.Equal(LockedCaption, Get<GroupBox>(panel, "groupBoxServerConfiguration").Text);
                Assert.True(Get<Button>(panel, "buttonApply").Enabled);
                Assert.True(Get<Button>(panel, "buttonReset").Enabled);
                // Only the LockedByOther bit is checked, so other flags in the notice do not
                // matter.
                Assert.Equal(LockState.LockedByOther, othersLockNews.Last().LockState & LockState.LockedByOther);

                // 70000 is above the largest port, 65535, so Apply shows a port error and saves
                // nothing.
                Get<NumericTextBox>(panel, "numericTextBoxPort").Text = "70000";
                Get<Button>(panel, "buttonApply").PerformClick();
                Assert.NotEmpty(Error(panel, "numericTextBoxPort"));
                Assert.Empty(othersUpdates);

                Get<NumericTextBox>(panel, "numericTextBoxPort").Text = "2525";
                Get<Button>(panel, "buttonApply").PerformClick();
                // Pumping after the valid Apply lets the save reach the other operator before the
                // checks.
                Ui.Pump();
                SmtpServerConfiguration saved = Assert.Single(othersUpdates).Config;
                Assert.Equal("smtp.example.com", saved.ServerName);
                Assert.Equal(2525, saved.Port);
                Assert.Equal("2525", Get<NumericTextBox>(panel, "numericTextBoxPort").Text);
                Assert.Equal(Caption, Get<GroupBox>(panel, "groupBoxServerConfiguration").Text);
                Assert.False(Get<Button>(panel, "buttonApply").Enabled);
            });
        }

        [Fact]
        public void ValidateControl_flags_each_invalid_field_on_its_own()
        {
            Ui.Run(() =>
            {
                // There is no server name, and authentication is checked with no user or password.
                // Three fields are flagged, while the valid port of 25 is not.
                SMTPConfigurationControl panel = Panel(Settings("", 25));
                Get<CheckBox>(panel, "checkUseAuthentication").Checked = true;
                Get<NumericTextBox>(panel, "numericTextBoxPort").Text = "25";
                Assert.False(panel.ValidateControl());
                Assert.NotEmpty(Error(panel, "textSMTPServer"));
                Assert.NotEmpty(Error(panel, "textUserName"));
                Assert.NotEmpty(Error(panel, "textPassword"));
                Assert.Empty(Error(panel, "numericTextBoxPort"));

                Get<TextBox>(panel, "textSMTPServer").Text = "mail.example.com";
                Get<TextBox>(panel, "textUserName").Text = "mailer";
                Get<TextBox>(panel, "textPassword").Text = "secret";
                // 0 and 65535 are accepted as the two ends of the port range.
                foreach (string port in new[] { "0", "65535" })
                {
                    Get<NumericTextBox>(panel, "numericTextBoxPort").Text = port;
                    Assert.True(panel.ValidateControl());
                }
                // -1, 65536, text and an empty field are each refused, and only the port field is
                // flagged.
                foreach (string port in new[] { "-1", "65536", "smtp", "" })
                {
                    Get<NumericTextBox>(panel, "numericTextBoxPort").Text = port;
                    Assert.False(panel.ValidateControl());
                    Assert.NotEmpty(Error(panel, "numericTextBoxPort"));
                    Assert.Empty(Error(panel, "textSMTPServer"));
                }
                // Reset with Yes undoes the changes made above.
                Reset(panel, DialogResult.Yes);
            });
        }

        [Fact]
        public void Reset_after_confirmation_releases_the_lock_and_brings_back_the_servers_copy()
        {
            Ui.Run(() =>
            {
                ConnectOtherOperator();
                SMTPConfigurationControl panel = Panel(Settings("mail.example.com", 25));
                Edit(panel, "changed.example.com");

                // Answering No leaves the edit, its text and Apply in place.
                Reset(panel, DialogResult.No);
                Assert.True(Get<Button>(panel, "buttonApply").Enabled);
                Assert.Equal("changed.example.com", Get<TextBox>(panel, "textSMTPServer").Text);

                // Yes reloads the server's copy, restores the free caption and unlocks.
                Reset(panel, DialogResult.Yes);
                Assert.Equal("mail.example.com", Get<TextBox>(panel, "textSMTPServer").Text);
                Assert.False(Get<Button>(panel, "buttonApply").Enabled);
                Assert.Equal(Caption, Get<GroupBox>(panel, "groupBoxServerConfiguration").Text);
                Assert.Equal(LockState.Unlock, othersLockNews.Last().LockState);

                // Settings that another operator saved load without a lock of this operator's
                other.SetConfigurationSMTP(Settings("other.example.com", 25, "mailer", "secret"), "saved-by-other");
                // Pumping lets the other operator's save arrive. The panel shows the new user
                // name, sends no new lock and stays out of editing.
                Ui.Pump();
                Assert.Equal("mailer", Get<TextBox>(panel, "textUserName").Text);
                Assert.Equal(LockState.Unlock, othersLockNews.Last().LockState);
                Assert.False(Get<Button>(panel, "buttonApply").Enabled);
            });
        }

        [Fact]
        public void Send_test_email_asks_valid_addresses_then_mails_through_the_fields_server()
        {
            Ui.Run(() =>
            {
                using (SmtpListener smtpServer = new SmtpListener())
                {
                    SMTPConfigurationControl panel = Panel(Settings("localhost", smtpServer.Port));
                    List<string> messages = new List<string>();
                    List<string> dialogErrors = new List<string>();
                    // Answers every form that opens. A plain message box has its text recorded and
                    // gets OK. The test dialog is filled with an invalid sender and an empty
                    // recipient, whose errors are recorded, and later with valid addresses that
                    // are sent.
                    Action<Form> user = form =>
                    {
                        FormTestSMTPSettings dialog = form as FormTestSMTPSettings;
                        if (dialog == null)
                        {
                            messages.Add(Ui.Get<string>(form, "msgbox_text"));
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                        // firstTry depends on the sender field being empty. Any pass that finds a
                        // sender already there enters the valid pair instead.
                        bool firstTry = dialog.EmailFrom.Length == 0;
                        dialog.EmailFrom = firstTry ? "not an address" : "ops@example.com";
                        dialog.EmailTo = firstTry ? "" : "admin@example.com";
                        Ui.Get<Button>(dialog, "buttonSend").PerformClick();
                        ErrorProvider errors = Ui.Get<ErrorProvider>(dialog, "errorProvider");
                        dialogErrors.Add(errors.GetError(Ui.Get<Control>(dialog, "textEmailFrom")));
                        dialogErrors.Add(errors.GetError(Ui.Get<Control>(dialog, "textEmailTo")));
                    };
                    Ui.WithDialogs(user, () => Get<Button>(panel, "btnSendTestEmail").PerformClick());

                    Assert.NotEmpty(dialogErrors[0]);
                    Assert.NotEmpty(dialogErrors[1]);
                    // Only the valid pair produced a mail, and the single message reports success.
                    Assert.Equal(new[] { "ops@example.com -> admin@example.com" }, smtpServer.Mails);
                    Assert.Equal(new[] { "Send email test result succeeded" }, messages);

                    // With the listener gone, the same flow ends in one failure message, and the
                    // main panel is left enabled.
                    smtpServer.Dispose();
                    messages.Clear();
                    Ui.WithDialogs(user, () => Get<Button>(panel, "btnSendTestEmail").PerformClick());
                    Assert.StartsWith("Send email test result failed : ", Assert.Single(messages));
                    Assert.True(Get<Panel>(panel, "panelMain").Enabled);
                }
            });
        }

        [Fact]
        public void Another_operators_lock_disables_the_panel_refuses_this_operators_lock_and_save()
        {
            Ui.Run(() =>
            {
                ConnectOtherOperator();
                SMTPConfigurationControl panel = Panel(Settings("mail.example.com", 25));
                // The other operator requests the lock. After pumping, the caption shows the
                // locked text in red italic and the fields panel is disabled.
                other.SetSMTPLock("other-lock", LockCommand.RequestLock);
                Ui.Pump();
                GroupBox caption = Get<GroupBox>(panel, "groupBoxServerConfiguration");
                Assert.Equal(LockedCaption, caption.Text);
                Assert.Equal(Color.Red, caption.ForeColor);
                Assert.True(caption.Font.Italic);
                Assert.False(Get<Panel>(panel, "panelMain").Enabled);

                // A panel that loaded the settings without hearing of the lock
                SMTPConfigurationControl late = Panel(Settings("mail.example.com", 25));
                // The late panel's first edit is refused with a message, and then its fields panel
                // is disabled.
                List<string> refused = Ui.Answering(DialogResult.OK, () => Edit(late, "late.example.com"));
                Assert.Equal(new[] { "The selected SMTP Server configuration is currently being updated from another operator." }, refused);
                Assert.False(Get<Panel>(late, "panelMain").Enabled);
                // Calling ApplyChanges by name is refused with the same message, and nothing is
                // saved.
                List<string> saveRefused = Ui.Answering(DialogResult.OK, () => Ui.Call(late, "ApplyChanges"));
                Assert.Equal(refused, saveRefused);
                Assert.Empty(othersUpdates);

                // The unlock restores the enabled fields and the black upright free caption.
                other.SetSMTPLock("other-unlock", LockCommand.UnLock);
                Ui.Pump();
                Assert.True(Get<Panel>(panel, "panelMain").Enabled);
                Assert.Equal(Caption, caption.Text);
                Assert.Equal(Color.Black, caption.ForeColor);
                Assert.False(caption.Font.Italic);
            });
        }

        [Fact]
        public void While_this_operator_holds_the_lock_it_is_renewed_about_every_5_seconds()
        {
            Ui.Run(() =>
            {
                SMTPConfigurationControl panel = Panel(Settings("mail.example.com", 25));
                List<DateTime> heard = new List<DateTime>();
                // Listens on the panel's own client, so this operator's own lock notices are
                // heard.
                Ui.Get<Client>(panel, "client").OnLockSmtpEvent += (sender, e) => heard.Add(DateTime.Now);
                Edit(panel, "renewed.example.com");
                // About 10.6 seconds of pumping. The lock plus renewals near 5 and 10 seconds give
                // 3 notices, with room for one more.
                Ui.Pump(10600);
                Assert.InRange(heard.Count, 3, 4);
                // The gap between the first two notices is not checked. Each later gap must fall
                // between 4.5 and 6 seconds.
                for (int i = 2; i < heard.Count; i++)
                    Assert.InRange((heard[i] - heard[i - 1]).TotalSeconds, 4.5, 6);

                // Once Reset releases the lock, 5.6 seconds pass with no notice, so renewal stops
                // with the lock.
                Reset(panel, DialogResult.Yes);
                int released = heard.Count;
                Ui.Pump(5600);
                Assert.Equal(released, heard.Count);
            });
        }

        [Fact]
        public void CanClose_CanLeave_and_ResetLockStateOnLostConnection_follow_the_operators_answers()
        {
            Ui.Run(() =>
            {
                ConnectOtherOperator();
                SMTPConfigurationControl panel = Panel(Settings("", 25));
                // An empty server makes the settings invalid. Yes refuses to close and switches to
                // this panel, No closes without switching, and Cancel does neither.
                bool closes = true, switchToPanel = false;
                Assert.Single(Ui.Answering(DialogResult.Yes, () => closes = panel.CanClose(out switchToPanel)));
                Assert.Equal(new[] { false, true }, new[] { closes, switchToPanel });
                Ui.Answering(DialogResult.No, () => closes = panel.CanClose(out switchToPanel));
                Assert.Equal(new[] { true, false }, new[] { closes, switchToPanel });
                Ui.Answering(DialogResult.Cancel, () => closes = panel.CanClose(out switchToPanel));
                Assert.Equal(new[] { false, false }, new[] { closes, switchToPanel });

                // After valid settings load there is nothing unsaved, so CanLeave and CanClose ask
                // nothing and allow leaving.
                panel.SetGuiFromConfig(Settings("mail.example.com", 25));
                bool leaves = false;
                Assert.Empty(Ui.Answering(DialogResult.Cancel, () => leaves = panel.CanLeave() && panel.CanClose(out switchToPanel)));
                Assert.True(leaves);
                // With an unsaved edit, CanLeave asks once. Cancel keeps the edit, while No allows
                // leaving, restores the loaded server and unlocks.
                Edit(panel, "unsaved.example.com");
                Assert.Single(Ui.Answering(DialogResult.Cancel, () => leaves = panel.CanLeave()));
                Assert.False(leaves);
                Assert.True(Get<Button>(panel, "buttonApply").Enabled);
                Ui.Answering(DialogResult.No, () => leaves = panel.CanLeave());
                Assert.True(leaves);
                Assert.Equal("mail.example.com", Get<TextBox>(panel, "textSMTPServer").Text);
                Assert.Equal(LockState.Unlock, othersLockNews.Last().LockState);

                // After a lost connection, the other operator's lock is cleared from the caption.
                // The final unlock releases it on the server.
                other.SetSMTPLock("lost", LockCommand.RequestLock);
                Ui.Pump();
                panel.ResetLockStateOnLostConnection();
                GroupBox caption = Get<GroupBox>(panel, "groupBoxServerConfiguration");
                Assert.Equal(Caption, caption.Text);
                Assert.Equal(Color.Black, caption.ForeColor);
                other.SetSMTPLock("found", LockCommand.UnLock);
            });
        }
    }
}

/*
 * Tests the report configuration panel while it is hosted in a Windows Forms window. Each test
 * builds report-and-email pairs and stores them on the server through one client. It then hosts a
 * panel that has a second client and drives the panel's list and details controls by their names.
 * A third client acts as another operator and records the lock notices and saved configurations it
 * hears, so tests can check what the panel sent. Environment variables and user settings that a
 * test changes are put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelvoVan.AEReportsAPI;
using SelvoVan.AEReportsClient;
using SelvoVan.AEReportsCommon;
using SelvoVan.AEReportsXML;
using Xunit;

namespace SelvoVan.EmailConfigurationControl.Tests
{
    /// <summary>
    /// Tests that check what reached the server must call ConnectOtherOperator before the action.
    /// The fields hold that client and what it heard.
    /// </summary>
    public class ReportConfigurationControlTests
    {
        /// <summary>
        /// Lock notices heard by the other operator, in arrival order. Tests read the last one or
        /// compare the count before and after an action.
        /// </summary>
        readonly List<LockEventArgs> othersLockNews = new List<LockEventArgs>();
        /// <summary>
        /// Saved configurations that reach the other operator. After a delete, the entry arrives
        /// with a null EmailConfiguration.
        /// </summary>
        readonly List<GetConfigurationReportUpdateEventArgs> othersUpdates = new List<GetConfigurationReportUpdateEventArgs>();
        Client other;

        /// <summary>
        /// Builds one report paired with an hourly email whose start is 6.5 hours after midnight
        /// today, which is 06:30. The recipients given are copied into the email's list.
        /// </summary>
        static ReportAndEmailConfiguration Report(string name, params string[] recipients)
        {
            EmailConfiguration email = new EmailConfiguration
            {
                EmailConfigurationId = Guid.NewGuid(),
                ReportFrequency = Frequency.Hourly,
                SchedulerStartTime = DateTime.Today.AddHours(6.5),
                SenderEmailAddress = "reports@example.com"
            };
            email.RecipientEmailAddresses.AddRange(recipients);
            ReportConfiguration report = new ReportConfiguration
            {
                ReportId = Guid.NewGuid(),
                ReportName = name,
                Owner = "owner",
                HostName = "host",
                EventType = new EventType { Description = "Alarm" }
            };
            // The report refers to its email only through this id list, and Panel pairs them by
            // the first entry.
            report.EmailConfigurationIds.Add(email.EmailConfigurationId);
            return new ReportAndEmailConfiguration(report, email);
        }

        /// <summary>The server's settings as a host passes them: a copy for each panel.</summary>
        static AEReportsEmailConfiguration Reports(params ReportAndEmailConfiguration[] reports)
        {
            AEReportsEmailConfiguration config = new AEReportsEmailConfiguration();
            // Each pair passes through the ReportAndEmailConfiguration constructor that takes a
            // pair. Its report and email are appended at matching positions of the two lists.
            foreach (ReportAndEmailConfiguration report in reports.Select(r => new ReportAndEmailConfiguration(r)))
            {
                config.ReportConfigurations.Add(report.ReportConfiguration);
                config.EmailConfigurations.Add(report.EmailConfiguration);
            }
            return config;
        }

        /// <summary>
        /// Lock notices carry the configuration id as a string, so tests compare against the id's
        /// text form.
        /// </summary>
        static string Id(ReportAndEmailConfiguration report)
        {
            return report.ReportConfiguration.ReportId.ToString();
        }

        /// <summary>
        /// In the loading test this is called before Panel, so a lock taken during load would be
        /// recorded. Elsewhere it is called after setup, so the setup goes unheard.
        /// </summary>
        void ConnectOtherOperator()
        {
            other = Ui.Connect(Ui.OtherOperator);
            other.OnLockReportEvent += (sender, e) => othersLockNews.Add(e);
            other.OnGetConfigurationReportUpdate += (sender, e) => othersUpdates.Add(e);
        }

        /// <summary>A panel showing reports that the server holds, as the host passes them.</summary>
        static ReportConfigurationControl Panel(AEReportsEmailConfiguration reports, SMTPConfigurationControl smtp = null)
        {
            // A separate client first stores every report on the server. Each report is paired
            // with the email whose id equals the report's first EmailConfigurationIds entry, and
            // First throws when no email matches.
            Client saving = Ui.Connect();
            foreach (ReportConfiguration report in reports.ReportConfigurations)
                saving.SetConfigurationReport(new ReportAndEmailConfiguration(report, reports.EmailConfigurations.First(
                    email => email.EmailConfigurationId == report.EmailConfigurationIds[0])), "saved-before");
            // The panel gets its own client, separate from the one that saved. The optional SMTP
            // panel supplies the settings used for test mails.
            ReportConfigurationControl panel = new ReportConfigurationControl { Client = Ui.Connect(), SmtpConfigurationControl = smtp };
            // Settings are loaded before the panel is hosted, the opposite order to the SMTP
            // tests' Panel helper.
            panel.SetGuiFromConfig(reports);
            Ui.Host(panel);
            return panel;
        }

        /// <summary>
        /// Finds a named child inside the report list control. Details does the same inside the
        /// details control.
        /// </summary>
        static T List<T>(ReportConfigurationControl panel, string name)
        {
            return Ui.Get<T>(Ui.Get<ReportListControl>(panel, "reportListControl"), name);
        }

        static T Details<T>(ReportConfigurationControl panel, string name)
        {
            return Ui.Get<T>(Ui.Get<ReportDetailsControl>(panel, "reportDetailsControl"), name);
        }

        static DataGridViewRowCollection Rows(ReportConfigurationControl panel)
        {
            // One grid row per report in the panel's list.
            return List<DataGridView>(panel, "dgvConfigurations").Rows;
        }

        static string[] Cells(DataGridViewRow row)
        {
            // Every cell value is cast to string, so the cells are read as the texts that the list
            // displays.
            return row.Cells.Cast<DataGridViewCell>().Select(cell => (string)cell.Value).ToArray();
        }

        static string[] Recipients(ReportConfigurationControl panel)
        {
            // The grid's blank new-row placeholder is skipped, so only entered recipients are
            // returned.
            return Details<DataGridView>(panel, "dgvRecipientList").Rows.Cast<DataGridViewRow>()
                .Where(row => !row.IsNewRow).Select(row => (string)row.Cells[0].Value).ToArray();
        }

        /// <summary>
        /// Clears the grid directly and adds the addresses given. Called with no arguments, it
        /// leaves the list empty.
        /// </summary>
        static void SetRecipients(ReportConfigurationControl panel, params string[] recipients)
        {
            DataGridView grid = Details<DataGridView>(panel, "dgvRecipientList");
            grid.Rows.Clear();
            foreach (string recipient in recipients)
                grid.Rows.Add(recipient);
        }

        static string Error(ReportConfigurationControl panel, string field)
        {
            // Returns the error text that the ErrorProvider holds for one details field. An empty
            // string means the field passed validation.
            return Details<ErrorProvider>(panel, "errorProvider").GetError(Details<Control>(panel, field));
        }

        static void Click(Button button)
        {
            // The click is followed by Pump, so any follow-up work that the click queues has run
            // before the test checks.
            button.PerformClick();
            Ui.Pump();
        }

        static bool Editing(ReportConfigurationControl panel)
        {
            // A panel counts as editing only when the list is disabled and Apply is enabled at the
            // same time.
            return !Ui.Get<ReportListControl>(panel, "reportListControl").Enabled && Ui.Get<Button>(panel, "buttonApply").Enabled;
        }

        static List<string> Reset(ReportConfigurationControl panel)
        {
            // Clicks Reset and answers Yes to its confirmation. Returns the texts of the message
            // boxes that were shown.
            return Ui.Answering(DialogResult.Yes, () => Click(Ui.Get<Button>(panel, "buttonReset")));
        }

        static void WithSetting(string name, string value, Action action)
        {
            // The previous value, null included, is restored in finally even when the action
            // throws.
            string before = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            try { action(); }
            finally { Environment.SetEnvironmentVariable(name, before); }
        }

        static string Beside(string file)
        {
            // Resolves a file that sits next to the test assembly. Used for the edit-template
            // script.
            return Path.Combine(Path.GetDirectoryName(typeof(ReportConfigurationControlTests).Assembly.Location), file);
        }

        [Fact]
        public void SetGuiFromConfig_lists_each_report_and_shows_the_first_ones_details()
        {
            // The other operator connects before the panel loads. The test then checks that
            // loading takes no lock, leaves the panel out of editing and selects the first row.
            Ui.Run(() =>
            {
                ReportAndEmailConfiguration daily = Report("Daily alarms", "a@example.com", "b@example.com");
                ConnectOtherOperator();
                ReportConfigurationControl panel = Panel(Reports(daily, Report("Hourly events", "c@example.com")));

                // HasFlag catches any notice that carries the Lock bit, including one combined
                // with other flags.
                Assert.DoesNotContain(othersLockNews, news => news.LockState.HasFlag(LockState.Lock));
                Assert.True(Ui.Get<ReportListControl>(panel, "reportListControl").Enabled);
                Assert.False(Ui.Get<Button>(panel, "buttonApply").Enabled);

                Assert.Equal(2, Rows(panel).Count);
                // The row's columns are name, owner, host and event type description.
                Assert.Equal(new[] { "Daily alarms", "owner", "host", "Alarm" }, Cells(Rows(panel)[0]));
                Assert.Equal("Hourly events", Cells(Rows(panel)[1])[0]);
                Assert.True(Rows(panel)[0].Selected);
                Assert.Equal("Daily alarms", Details<TextBox>(panel, "textReportName").Text);
                Assert.Equal(daily.EmailConfiguration.SchedulerStartTime, Details<DateTimePicker>(panel, "dtReportTime").Value);
                Assert.Equal(Frequency.Hourly, Details<ComboBox>(panel, "cboFrequency").SelectedItem);
                Assert.Equal("reports@example.com", Details<TextBox>(panel, "textEmailFrom").Text);
                Assert.Equal(new[] { "a@example.com", "b@example.com" }, Recipients(panel));
            });
        }

        [Fact]
        public void Add_opens_the_editor_on_a_fresh_template_and_Apply_saves_the_new_report_or_Reset_removes_it()
        {
            // The template path is set to a fresh temp file name, so every run uses a template
            // file that no earlier run has used.
            Ui.Run(() => WithSetting("AEREPORTS_TEMPLATE_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".aexml"), () =>
            {
                ReportConfigurationControl panel = Panel(Reports(Report("Existing", "a@example.com")));
                ConnectOtherOperator();
                Click(List<Button>(panel, "buttonAdd"));

                Assert.Equal(2, Rows(panel).Count);
                Assert.True(Rows(panel)[1].Selected);
                // A new row shows the default name, the word Locked as its owner and localhost as
                // its host while it is being edited.
                Assert.Equal(new[] { "Scheduled Report", "Locked", "localhost", "Alarm" }, Cells(Rows(panel)[1]));
                Assert.True(Editing(panel));
                Assert.True(Ui.Get<ReportDetailsControl>(panel, "reportDetailsControl").Enabled);

                // The fresh template has no recipients, so Apply fails validation on the recipient
                // list and nothing reaches the server.
                Click(Ui.Get<Button>(panel, "buttonApply"));
                Assert.NotEmpty(Error(panel, "dgvRecipientList"));
                Assert.Empty(othersUpdates);

                SetRecipients(panel, "new@example.com");
                Details<TextBox>(panel, "textEmailFrom").Text = "reports@example.com";
                Click(Ui.Get<Button>(panel, "buttonApply"));
                // Assert.Single also shows that the earlier, rejected Apply sent nothing.
                ReportAndEmailConfiguration saved = Assert.Single(othersUpdates).Config;
                Assert.Equal(new[] { "Scheduled Report", AEReportsMSMQ.User, "localhost" },
                             new[] { saved.ReportConfiguration.ReportName, saved.ReportConfiguration.Owner, saved.ReportConfiguration.HostName });
                Assert.Equal(new[] { "new@example.com" }, saved.EmailConfiguration.RecipientEmailAddresses);
                // After saving, the owner cell changes from Locked to the current user.
                Assert.Equal(AEReportsMSMQ.User, Cells(Rows(panel)[1])[1]);
                Assert.False(Editing(panel));

                // Adding and then resetting an unsaved report drops the row, taking the count from
                // 3 back to 2. The other operator's lock count must stay unchanged.
                int lockNews = othersLockNews.Count;
                Click(List<Button>(panel, "buttonAdd"));
                Assert.Equal(3, Rows(panel).Count);
                Reset(panel);
                Assert.Equal(2, Rows(panel).Count);
                Assert.False(Editing(panel));
                Assert.True(Ui.Get<ReportListControl>(panel, "reportListControl").Enabled);
                Assert.Equal(lockNews, othersLockNews.Count);

                // When the editor path points nowhere, Add leaves the count at 2 and the panel out
                // of editing.
                WithSetting("AEREPORTS_APP_PATH", "/nonexistent/template-editor", () => Click(List<Button>(panel, "buttonAdd")));
                Assert.Equal(2, Rows(panel).Count);
                Assert.False(Editing(panel));
            }));
        }

        [Fact]
        public void Add_existing_adds_the_template_chosen_in_the_file_dialog_as_a_new_report()
        {
            Ui.Run(() =>
            {
                // A report is exported to a temp template file with its own host name, so the test
                // can see which fields the import keeps.
                ReportAndEmailConfiguration exported = Report("Exported", "x@example.com");
                exported.ReportConfiguration.HostName = "exported-host";
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".aexml");
                AEReportsParser.WriteReportTemplate(file, exported);
                ReportConfigurationControl panel = Panel(Reports(Report("Existing", "a@example.com")));

                // The dialog is answered by typing the file path into its editable combo box and
                // pressing Open.
                Ui.WithDialogs(dialog =>
                {
                    List<Control> controls = new List<Control> { dialog };
                    // A breadth-first walk. The list grows while it is being read, so every nested
                    // control of the dialog ends up in it.
                    for (int i = 0; i < controls.Count; i++)
                        controls.AddRange(controls[i].Controls.Cast<Control>());
                    controls.OfType<ComboBox>().First(box => box.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                    // The Open button is matched after the mnemonic ampersand is removed from its
                    // text.
                    controls.OfType<Button>().First(button => button.Text.Replace("&", "") == "Open").PerformClick();
                }, () => Click(List<Button>(panel, "buttonAddExisting")));

                Assert.Equal(2, Rows(panel).Count);
                // The imported row keeps the exported host but takes the default name and the
                // Locked owner.
                Assert.Equal(new[] { "Scheduled Report", "Locked", "exported-host", "Alarm" }, Cells(Rows(panel)[1]));
                // The imported report also gets a new id rather than the exported one.
                Assert.NotEqual(exported.ReportConfiguration.ReportId, panel.SelectedConfiguration.ReportConfiguration.ReportId);
                Assert.True(Editing(panel));
                Reset(panel);
                // Reset ends the edit that the import started, before the temp file is deleted.
                File.Delete(file);
            });
        }

        [Fact]
        public void Edit_locks_the_report_keeps_what_the_editor_saved_and_releases_the_lock_when_the_editor_cannot_start()
        {
            // The editor started by Edit is the edit-template script beside the assembly. The test
            // expects its result to come back with the host edited-host.
            Ui.Run(() => WithSetting("AEREPORTS_TEMPLATE_PATH", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".aexml"), () =>
            {
                ReportAndEmailConfiguration report = Report("Edited", "a@example.com");
                ReportConfigurationControl panel = Panel(Reports(report));
                ConnectOtherOperator();

                WithSetting("AEREPORTS_APP_PATH", Beside("edit-template.sh"), () => Click(List<Button>(panel, "buttonEdit")));
                // Edit locks the report. The other operator hears the report's id with Lock and
                // LockedByOther both set.
                Assert.Equal(Id(report), othersLockNews.Last().ConfigurationId);
                Assert.Equal(LockState.Lock | LockState.LockedByOther, othersLockNews.Last().LockState);
                Assert.True(Editing(panel));
                // Apply saves what the editor produced, and the new host shows both in the saved
                // configuration and in the row.
                Click(Ui.Get<Button>(panel, "buttonApply"));
                Assert.Equal("edited-host", Assert.Single(othersUpdates).Config.ReportConfiguration.HostName);
                Assert.Equal("edited-host", Cells(Rows(panel)[0])[2]);
                Assert.False(Editing(panel));

                othersLockNews.Clear();
                // When the editor cannot start, a lock is followed at once by an unlock. The row
                // keeps its name and owner.
                WithSetting("AEREPORTS_APP_PATH", "/nonexistent/template-editor", () => Click(List<Button>(panel, "buttonEdit")));
                Assert.Equal(new[] { LockState.Lock | LockState.LockedByOther, LockState.Unlock }, othersLockNews.Select(e => e.LockState).ToArray());
                Assert.False(Editing(panel));
                Assert.Equal(new[] { "Edited", "owner" }, Cells(Rows(panel)[0]).Take(2));
            }));
        }

        [Fact]
        public void Editing_details_locks_the_report_Apply_saves_and_Reset_reloads()
        {
            Ui.Run(() =>
            {
                ReportAndEmailConfiguration daily = Report("Daily", "a@example.com", "b@example.com");
                ReportConfigurationControl panel = Panel(Reports(daily, Report("Weekly", "c@example.com")));
                ConnectOtherOperator();
                DataGridView recipients = Details<DataGridView>(panel, "dgvRecipientList");
                Button delete = Details<Button>(panel, "buttonDelete");

                // Delete is enabled only while a recipient row is selected.
                recipients.ClearSelection();
                Assert.False(delete.Enabled);
                recipients.Rows[0].Selected = true;
                Assert.True(delete.Enabled);
                // Deleting a recipient starts editing, which locks this report for the other
                // operator.
                Click(delete);
                Assert.Equal(new[] { "b@example.com" }, Recipients(panel));
                Assert.Equal(Id(daily), othersLockNews.Last().ConfigurationId);
                Assert.True(Editing(panel));

                Details<TextBox>(panel, "textReportName").Text = "Daily renamed";
                // Rows added to the grid directly are saved in order after the remaining
                // recipient.
                recipients.Rows.Add("d@example.com");
                Click(Ui.Get<Button>(panel, "buttonApply"));
                ReportAndEmailConfiguration saved = Assert.Single(othersUpdates).Config;
                Assert.Equal("Daily renamed", saved.ReportConfiguration.ReportName);
                Assert.Equal(new[] { "b@example.com", "d@example.com" }, saved.EmailConfiguration.RecipientEmailAddresses);
                Assert.Equal("Daily renamed", Cells(Rows(panel)[0])[0]);
                Assert.False(Editing(panel));

                // Typing alone starts editing. Reset asks one question, reloads the last applied
                // name and then unlocks the report.
                Details<TextBox>(panel, "textReportName").Text = "Unsaved";
                Assert.True(Editing(panel));
                Assert.Single(Reset(panel));
                Assert.Equal("Daily renamed", Details<TextBox>(panel, "textReportName").Text);
                Assert.False(Editing(panel));
                Assert.Equal(LockState.Unlock, othersLockNews.Last().LockState);
            });
        }

        [Fact]
        public void ValidateControl_checks_recipients_sender_and_name_each_on_its_field()
        {
            Ui.Run(() =>
            {
                // The checks run on the details control itself. Each check sets its error on its
                // own field, and a field that passes has an empty error.
                ReportConfigurationControl panel = Panel(Reports(Report("Daily", "a@example.com"), Report("Weekly", "c@example.com")));
                ReportDetailsControl details = Ui.Get<ReportDetailsControl>(panel, "reportDetailsControl");

                SetRecipients(panel);
                Assert.False(details.ValidateControl());
                Assert.Equal("Invalid Recipient(s) - the Recipient list is missing.", Error(panel, "dgvRecipientList"));
                SetRecipients(panel, "a@example.com", "bad-address");
                Assert.False(details.ValidateControl());
                Assert.Contains("bad-address", Error(panel, "dgvRecipientList"));
                // Addresses that differ only in case count as duplicates.
                SetRecipients(panel, "a@example.com", "A@example.com");
                Assert.False(details.ValidateControl());
                Assert.Contains("already exist", Error(panel, "dgvRecipientList"));
                // While the recipients fail, the sender and name fields carry no error.
                Assert.Empty(Error(panel, "textEmailFrom") + Error(panel, "textReportName"));

                SetRecipients(panel, "a@example.com");
                Details<TextBox>(panel, "textEmailFrom").Text = "";
                Details<TextBox>(panel, "textReportName").Text = "";
                Assert.False(details.ValidateControl());
                Assert.Equal("Invalid Sender Email - the Sender Email is missing.", Error(panel, "textEmailFrom"));
                Assert.Equal("Invalid Report Name - the Report Name is missing.", Error(panel, "textReportName"));
                Assert.Empty(Error(panel, "dgvRecipientList"));

                Details<TextBox>(panel, "textEmailFrom").Text = "reports";
                // The name weekly is flagged as a duplicate of the other report Weekly, so name
                // comparison ignores case.
                Details<TextBox>(panel, "textReportName").Text = "weekly";
                Assert.False(details.ValidateControl());
                Assert.Contains("reports", Error(panel, "textEmailFrom"));
                Assert.Contains("duplicate", Error(panel, "textReportName"));

                Details<TextBox>(panel, "textEmailFrom").Text = "reports@example.com";
                Details<TextBox>(panel, "textReportName").Text = "Daily";
                Assert.True(details.ValidateControl());
                // Reset ends the edit that the changes above started.
                Reset(panel);
            });
        }

        [Fact]
        public void Delete_after_confirmation_removes_the_report_and_clears_the_details()
        {
            Ui.Run(() =>
            {
                ReportAndEmailConfiguration doomed = Report("Doomed", "a@example.com");
                ReportConfigurationControl panel = Panel(Reports(doomed));
                // A second panel whose list starts empty. It must still have no rows after the
                // first panel deletes a report.
                ReportConfigurationControl notListing = Panel(Reports());
                ConnectOtherOperator();

                // Answering No keeps the report in the list.
                Ui.Answering(DialogResult.No, () => Click(List<Button>(panel, "buttonDelete")));
                Assert.Equal(1, Rows(panel).Count);
                List<string> asked = Ui.Answering(DialogResult.Yes, () => Click(List<Button>(panel, "buttonDelete")));

                Assert.Equal(new[] { "Delete Current Scheduled Report Configuration?" }, asked);
                // The deletion reaches the other operator as an update whose email configuration
                // is null.
                Assert.Null(Assert.Single(othersUpdates).Config.EmailConfiguration);
                Assert.Equal(0, Rows(panel).Count);
                Assert.Equal("", Details<TextBox>(panel, "textReportName").Text + Details<TextBox>(panel, "textEmailFrom").Text);
                Assert.Empty(Recipients(panel));
                // Deleting sends no lock notice at all, and Apply stays disabled.
                Assert.Empty(othersLockNews);
                Assert.False(Ui.Get<Button>(panel, "buttonApply").Enabled);
                Assert.Equal(0, Rows(notListing).Count);

                // Deleting an id that is no longer listed leaves the list empty without throwing.
                Ui.Get<ReportListControl>(panel, "reportListControl").DeleteConfig(doomed.ReportConfiguration.ReportId);
                Assert.Equal(0, Rows(panel).Count);
            });
        }

        [Fact]
        public void Send_test_email_mails_the_recipients_through_the_SMTP_panels_settings()
        {
            Ui.Run(() =>
            {
                // A local SmtpListener receives the mail. The SMTP panel is hosted, pointed at the
                // listener's port and handed to the report panel, which sends through its
                // settings.
                using (SmtpListener smtpServer = new SmtpListener())
                {
                    SMTPConfigurationControl smtp = new SMTPConfigurationControl();
                    Ui.Host(smtp);
                    smtp.SetGuiFromConfig(new SmtpServerConfiguration { ServerName = "localhost", Port = smtpServer.Port });
                    ReportConfigurationControl panel = Panel(Reports(Report("Mailed", "a@example.com", "b@example.com")), smtp);
                    Button send = Details<Button>(panel, "buttonSendTest");

                    Assert.Equal(new[] { "Send email test result succeeded" }, Ui.Answering(DialogResult.OK, () => Click(send)));
                    // One mail is sent per recipient, each recorded by the listener as sender ->
                    // recipient.
                    Assert.Equal(new[] { "reports@example.com -> a@example.com", "reports@example.com -> b@example.com" }, smtpServer.Mails);
                    Assert.True(panel.Enabled);

                    smtpServer.Dispose();
                    // After the listener is disposed, the send fails and the failure appears in a
                    // single message box.
                    Assert.StartsWith("Send email test result failed : ", Assert.Single(Ui.Answering(DialogResult.OK, () => Click(send))));

                    // With an empty server name, the send stops at a question about invalid SMTP
                    // settings, and the listener's count stays at 2.
                    smtp.SetGuiFromConfig(new SmtpServerConfiguration { ServerName = "", Port = 25 });
                    Assert.Equal(new[] { "SMTP Server Configuration has been modified but the settings are invalid.  Are you sure you wish to close the dialog?" },
                                 Ui.Answering(DialogResult.OK, () => Click(send)));
                    Assert.Equal(2, smtpServer.Mails.Count);
                }
            });
        }

        [Fact]
        public void Another_operators_lock_marks_the_row_disables_the_details_and_refuses_this_operators_lock()
        {
            Ui.Run(() =>
            {
                ReportAndEmailConfiguration watched = Report("Watched", "a@example.com");
                ReportConfigurationControl panel = Panel(Reports(watched, Report("Second", "b@example.com")));
                ConnectOtherOperator();
                DataGridViewRow row = Rows(panel)[0];
                Control details = Ui.Get<ReportDetailsControl>(panel, "reportDetailsControl");

                // The other operator locks the first report. After pumping, the row is red and
                // italic, its owner reads Locked, the details are disabled, the list stays usable,
                // and Edit and Delete are off.
                other.SetReportLock(Id(watched), "other-lock", LockCommand.Lock);
                Ui.Pump();
                Assert.Equal(Color.Red, row.Cells[0].Style.ForeColor);
                Assert.True(row.Cells[0].Style.Font.Italic);
                Assert.Equal("Locked", Cells(row)[1]);
                Assert.False(details.Enabled);
                Assert.True(Ui.Get<ReportListControl>(panel, "reportListControl").Enabled);
                Assert.False(List<Button>(panel, "buttonEdit").Enabled || List<Button>(panel, "buttonDelete").Enabled);

                // Unlocking brings back black upright text, the owner name and the buttons.
                other.SetReportLock(Id(watched), "other-unlock", LockCommand.Unlock);
                Ui.Pump();
                Assert.Equal(Color.Black, row.Cells[0].Style.ForeColor);
                Assert.False(row.Cells[0].Style.Font.Italic);
                Assert.Equal("owner", Cells(row)[1]);
                Assert.True(details.Enabled);
                Assert.True(List<Button>(panel, "buttonEdit").Enabled && List<Button>(panel, "buttonDelete").Enabled);

                other.SetReportLock(Id(watched), "other-lock-again", LockCommand.Lock);
                // This panel is created after the lock, so it did not hear it. Its first edit is
                // refused with a message, after which it shows the lock.
                ReportConfigurationControl late = Panel(Reports(watched));
                List<string> refused = Ui.Answering(DialogResult.OK, () => Details<TextBox>(late, "textReportName").Text = "Mine now");
                Assert.Equal(new[] { "The selected SMTP Server configuration is currently being updated from another operator." }, refused);
                Assert.Equal(Color.Red, Rows(late)[0].Cells[0].Style.ForeColor);
                Assert.False(Ui.Get<ReportDetailsControl>(late, "reportDetailsControl").Enabled);

                // After a lost connection, the panel drops the lock marks it showed for the other
                // operator. The final unlock releases that operator's lock on the server.
                panel.ResetLockStateOnLostConnection();
                Assert.Equal(Color.Black, row.Cells[0].Style.ForeColor);
                Assert.False(row.Cells[0].Style.Font.Italic);
                Assert.True(List<Button>(panel, "buttonEdit").Enabled);
                other.SetReportLock(Id(watched), "other-unlock-again", LockCommand.Unlock);
            });
        }

        [Fact]
        public void Column_widths_and_the_splitter_position_are_kept_in_the_user_settings()
        {
            Ui.Run(() =>
            {
                Properties.Settings settings = Properties.Settings.Default;
                // The three stored values are saved first and written back in finally, so the
                // user's layout is the same after the run.
                int[] before = { settings.SplitterDistance, settings.WidthReportListControlOwner, settings.WidthEmailRecipientsRecipients };
                try
                {
                    ReportConfigurationControl panel = new ReportConfigurationControl();
                    Form host = Ui.Host(panel);
                    Ui.Get<SplitContainer>(panel, "splitContainer").SplitterDistance = 200;
                    List<DataGridViewColumn>(panel, "ColumnOwner").Width = 170;
                    Details<DataGridViewColumn>(panel, "columnEmailAddress").Width = 260;
                    // Disposing the host form is expected to store the sizes. Reload then reads
                    // the stored values before a fresh panel is built.
                    host.Dispose();

                    settings.Reload();
                    ReportConfigurationControl again = new ReportConfigurationControl();
                    Ui.Host(again);
                    Assert.Equal(200, Ui.Get<SplitContainer>(again, "splitContainer").SplitterDistance);
                    Assert.Equal(170, List<DataGridViewColumn>(again, "ColumnOwner").Width);
                    Assert.Equal(260, Details<DataGridViewColumn>(again, "columnEmailAddress").Width);
                }
                finally
                {
                    settings.SplitterDistance = before[0];
                    settings.WidthReportListControlOwner = before[1];
                    settings.WidthEmailRecipientsRecipients = before[2];
                    settings.Save();
                }
            });
        }
    }
}

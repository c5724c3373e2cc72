using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace SelvoVan.EmailConfigurationControl.Tests
{
    public class FormLoginTests
    {
        [Fact]
        public void Connect_registers_the_client_and_closes_with_OK_and_Cancel_closes()
        {
            Ui.Run(() =>
            {
                FormLogin login = new FormLogin("tests");
                Button connect = Ui.Get<Button>(login, "buttonConnect");
                login.Shown += (sender, e) =>
                {
                    // A new dialog has no server name, so Connect must start disabled and be
                    // enabled by setting ServerName.
                    Assert.False(connect.Enabled);
                    login.ServerName = Environment.MachineName;
                    Assert.True(connect.Enabled);
                    connect.PerformClick();
                };
                Assert.Equal(DialogResult.OK, login.ShowDialog());
                Assert.NotNull(login.Client);

                // Cancel is clicked before any connection, so localhost is never asked.
                FormLogin cancelled = new FormLogin("tests") { ServerName = "localhost" };
                cancelled.Shown += (sender, e) => Ui.Get<Button>(cancelled, "buttonCancel").PerformClick();
                Assert.Equal(DialogResult.Cancel, cancelled.ShowDialog());
            });
        }

        [Fact]
        public void A_server_that_never_answers_times_out_naming_it_and_the_dialog_stays_open()
        {
            Ui.Run(() =>
            {
                FormLogin login = new FormLogin("tests");
                List<string> messages = null;
                bool openAfterTimeout = false;
                login.Shown += (sender, e) =>
                {
                    login.ServerName = "silent-server";
                    DateTime start = DateTime.Now;
                    messages = Ui.Answering(DialogResult.OK, () => Ui.Get<Button>(login, "buttonConnect").PerformClick());
                    Assert.True(DateTime.Now - start >= TimeSpan.FromSeconds(9.5));
                    // Read inside Shown and before Close, since only until Close runs can the
                    // dialog still be up with no result.
                    openAfterTimeout = login.Visible && login.DialogResult == DialogResult.None;
                    login.Close();
                };
                Assert.NotEqual(DialogResult.OK, login.ShowDialog());
                Assert.True(openAfterTimeout);
                Assert.Contains("silent-server", Assert.Single(messages));

                FormLogin auto = new FormLogin("tests") { ServerName = "silent-server" };
                Exception error = Assert.ThrowsAny<Exception>(() => auto.RegisterClient());
                Assert.Contains("silent-server", error.Message);
            });
        }
    }
}

// The host's part for SelvoVan.EmailConfigurationControl: the login dialog, then a window with the
// SMTP panel and the report panel, both talking to the server through the registered Client.
using System;
using System.Drawing;
using System.Windows.Forms;
using SelvoVan.AEReportsXML;
using SelvoVan.EmailConfigurationControl;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        FormLogin login = new FormLogin("SelvoVan.EmailConfigurationControl.Example") { ServerName = "localhost" };
        if (login.ShowDialog() != DialogResult.OK)
            return;

        SMTPConfigurationControl smtp = new SMTPConfigurationControl { Dock = DockStyle.Fill, Client = login.Client };
        ReportConfigurationControl reports = new ReportConfigurationControl { Dock = DockStyle.Fill, Client = login.Client, SmtpConfigurationControl = smtp };
        TabPage smtpPage = new TabPage("SMTP settings");
        TabPage reportsPage = new TabPage("Scheduled reports");
        smtpPage.Controls.Add(smtp);
        reportsPage.Controls.Add(reports);
        TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        tabs.TabPages.AddRange(new[] { smtpPage, reportsPage });

        Form main = new Form { Text = "E-mail configuration", ClientSize = new Size(760, 520) };
        main.Controls.Add(tabs);
        // A fresh stand-in server holds no settings yet.
        smtp.SetGuiFromConfig(new SmtpServerConfiguration());
        reports.SetGuiFromConfig(new AEReportsEmailConfiguration());
        main.FormClosing += (sender, e) =>
        {
            bool switchToSmtp;
            e.Cancel = !smtp.CanClose(out switchToSmtp) || !smtp.CanLeave() || !reports.CanLeave();
            if (switchToSmtp)
                tabs.SelectedTab = smtpPage;
        };
        Application.Run(main);
    }
}

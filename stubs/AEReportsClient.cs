// Stand-in for SelvoVan.AEReportsClient, an outside library that no registry serves: the Client
// that src/ calls, with only those members. The reporting server behind it is a host program that
// these machines lack; ReportingServer in ReportingServer.cs stands in for it, in-process.
using System;
using SelvoVan.AEReportsAPI;
using SelvoVan.AEReportsCommon;
using SelvoVan.AEReportsXML;

namespace SelvoVan.AEReportsClient
{
    public class Client
    {
        readonly string serverName;
        ReportingServer server;

        public Client(string serverName, string applicationId)
        {
            this.serverName = serverName;
            User = AEReportsMSMQ.User;
        }

        /// <summary>The operator this client acts for.</summary>
        internal string User { get; private set; }

        public event RegisterClientResponseEvent OnRegisterClientResponse;
        public event EventHandler<LockEventArgs> OnLockSmtpEvent;
        public event EventHandler<GetConfigurationSMTPUpdateEventArgs> OnGetConfigurationSMTPUpdate;
        public event EventHandler<SendSMTPTestResponseEventArgs> OnSMTPTestResponse;
        public event EventHandler<LockEventArgs> OnLockReportEvent;
        public event EventHandler<GetConfigurationReportUpdateEventArgs> OnGetConfigurationReportUpdate;
        public event EventHandler<SendEmailTestResponseEventArgs> OnEmailTestResponse;

        /// <summary>Answers only when the stand-in serves the server name; otherwise nothing does.</summary>
        public void RegisterWithServer()
        {
            server = ReportingServer.Find(serverName);
            if (server == null)
                return;
            server.Register(this);
            OnRegisterClientResponse?.Invoke(this, EventArgs.Empty);
        }

        public void SetSMTPLock(string messageId, LockCommand command)
        {
            server.SetLock(this, ReportingServer.SmtpId, messageId, command);
        }

        public void SetConfigurationSMTP(SmtpServerConfiguration config, string messageId)
        {
            server.SetConfigurationSMTP(this, config, messageId);
        }

        public void SendSMTPTest(string messageId, SmtpServerConfiguration config, string to, string from)
        {
            server.SendSMTPTest(this, messageId, config, to, from);
        }

        public void SetReportLock(string reportId, string messageId, LockCommand command)
        {
            server.SetLock(this, reportId, messageId, command);
        }

        public void SetConfigurationReport(ReportAndEmailConfiguration config, string messageId)
        {
            server.SetConfigurationReport(this, config, messageId);
        }

        public void DeleteConfigurationReport(string messageId, Guid reportId)
        {
            server.DeleteConfigurationReport(this, messageId, reportId);
        }

        public void SendEmailTest(string messageId, ReportAndEmailConfiguration reportConfig, SmtpServerConfiguration smtpConfig)
        {
            server.SendEmailTest(this, messageId, reportConfig, smtpConfig);
        }

        internal void Answer(LockEventArgs e, bool smtp)
        {
            (smtp ? OnLockSmtpEvent : OnLockReportEvent)?.Invoke(this, e);
        }

        internal void Answer(GetConfigurationSMTPUpdateEventArgs e)
        {
            OnGetConfigurationSMTPUpdate?.Invoke(this, e);
        }

        internal void Answer(SendSMTPTestResponseEventArgs e)
        {
            OnSMTPTestResponse?.Invoke(this, e);
        }

        internal void Answer(GetConfigurationReportUpdateEventArgs e)
        {
            OnGetConfigurationReportUpdate?.Invoke(this, e);
        }

        internal void Answer(SendEmailTestResponseEventArgs e)
        {
            OnEmailTestResponse?.Invoke(this, e);
        }
    }
}

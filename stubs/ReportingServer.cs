// Stand-in for the reporting server, a host program that these machines lack. In-process, it
// serves this machine's names (localhost and the machine's own name), keeps the reports and the
// locks, and sends test mails for real with System.Net.Mail. It answers on the
// caller's thread, before the call returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Mail;
using SelvoVan.AEReportsAPI;
using SelvoVan.AEReportsXML;

namespace SelvoVan.AEReportsClient
{
    internal class ReportingServer
    {
        internal const string SmtpId = "";
        static readonly ReportingServer machine = new ReportingServer();

        readonly object sync = new object();
        readonly List<Client> clients = new List<Client>();
        // configuration id (a report's id, or SmtpId) -> the operator holding its lock
        readonly Dictionary<string, string> lockHolders = new Dictionary<string, string>();
        readonly List<ReportAndEmailConfiguration> reports = new List<ReportAndEmailConfiguration>();

        internal static ReportingServer Find(string serverName)
        {
            return IsSame(serverName, "localhost") || IsSame(serverName, Environment.MachineName) ? machine : null;
        }

        static bool IsSame(string name, string other)
        {
            return string.Equals(name, other, StringComparison.OrdinalIgnoreCase);
        }

        internal void Register(Client client)
        {
            lock (sync)
                clients.Add(client);
        }

        /// <summary>
        /// Answers the requester with its messageId; with news, the other clients first get the
        /// same answer with no messageId.
        /// </summary>
        void Tell(Client requester, string messageId, bool news, Action<Client, string> answer)
        {
            Client[] others;
            lock (sync)
                others = clients.Where(c => c != requester).ToArray();
            if (news)
                foreach (Client other in others)
                    answer(other, null);
            answer(requester, messageId);
        }

        string Holder(string id)
        {
            string holder;
            lockHolders.TryGetValue(id, out holder);
            return holder;
        }

        /// <summary>How the lock on a configuration looks to one client.</summary>
        static LockState Seen(string holder, Client client, bool smtp)
        {
            if (holder == null)
                return LockState.Unlock;
            if (IsSame(holder, client.User))
                return LockState.Lock | LockState.IsLocked | LockState.Dirty;
            // The SMTP panel disables itself for another operator's lock only while it counts
            // changes as under way; the report list stays usable.
            return LockState.Lock | LockState.LockedByOther | (smtp ? LockState.Dirty : LockState.None);
        }

        internal void SetLock(Client requester, string id, string messageId, LockCommand command)
        {
            bool smtp = id == SmtpId;
            bool news;
            LockState own;
            string holder;
            lock (sync)
            {
                bool mine = IsSame(Holder(id), requester.User);
                if (command == LockCommand.Renew && !mine)
                    return;
                if (command == LockCommand.UnLock)
                {
                    news = mine;
                    own = mine ? LockState.Locked | LockState.ResetAccept : LockState.None;
                    if (mine)
                        lockHolders.Remove(id);
                }
                else
                {
                    news = mine || Holder(id) == null;
                    own = news ? LockState.Locked : LockState.LockFail;
                    if (news)
                        lockHolders[id] = requester.User;
                }
                holder = Holder(id);
            }
            // A renewal changes nothing, so only its sender hears of it.
            TellLockState(requester, id, messageId, news && command != LockCommand.Renew, holder, own, smtp);
        }

        void TellLockState(Client requester, string id, string messageId, bool news, string holder, LockState own, bool smtp)
        {
            string user = holder ?? (smtp ? string.Empty : OwnerOf(id));
            Tell(requester, messageId, news, (client, mid) => client.Answer(
                new LockEventArgs(user, Seen(holder, client, smtp) | (client == requester ? own : LockState.None))
                {
                    MessageId = mid,
                    ConfigurationId = id
                }, smtp));
        }

        string OwnerOf(string reportId)
        {
            lock (sync)
            {
                ReportAndEmailConfiguration report = reports.FirstOrDefault(r => r.ReportConfiguration.ReportId.ToString() == reportId);
                return report == null ? string.Empty : report.ReportConfiguration.Owner;
            }
        }

        static MessageStatus LockedBy(string holder)
        {
            return new MessageStatus(Status.LOCKED, string.Format("The configuration is locked by {0}.", holder));
        }

        internal void SetConfigurationSMTP(Client requester, SmtpServerConfiguration config, string messageId)
        {
            string holder;
            SmtpServerConfiguration stored = config.Copy();
            stored.ConfigurationLock.Reset();
            lock (sync)
            {
                holder = Holder(SmtpId);
                if (holder == null || IsSame(holder, requester.User))
                {
                    holder = null;
                    lockHolders.Remove(SmtpId);
                }
            }
            if (holder != null)
                Tell(requester, messageId, false, (client, mid) => client.Answer(
                    new GetConfigurationSMTPUpdateEventArgs { MessageId = mid, Status = LockedBy(holder) }));
            else
                Tell(requester, messageId, true, (client, mid) => client.Answer(
                    new GetConfigurationSMTPUpdateEventArgs { MessageId = mid, Status = new MessageStatus(Status.OK, string.Empty), Config = stored.Copy() }));
        }

        internal void SetConfigurationReport(Client requester, ReportAndEmailConfiguration config, string messageId)
        {
            string id = config.ReportConfiguration.ReportId.ToString();
            string holder;
            ReportAndEmailConfiguration stored = new ReportAndEmailConfiguration(config);
            stored.ReportConfiguration.ConfigurationLock.Reset();
            lock (sync)
            {
                holder = Holder(id);
                if (holder == null || IsSame(holder, requester.User))
                {
                    holder = null;
                    reports.RemoveAll(r => r.ReportConfiguration.ReportId == config.ReportConfiguration.ReportId);
                    reports.Add(stored);
                    lockHolders.Remove(id);
                }
            }
            if (holder != null)
            {
                Tell(requester, messageId, false, (client, mid) => client.Answer(
                    new GetConfigurationReportUpdateEventArgs { MessageId = mid, Status = LockedBy(holder) }));
                return;
            }
            TellLockState(requester, id, null, true, null, LockState.None, false);
            Tell(requester, messageId, true, (client, mid) => client.Answer(
                new GetConfigurationReportUpdateEventArgs { MessageId = mid, Status = new MessageStatus(Status.Success, string.Empty), Config = new ReportAndEmailConfiguration(stored) }));
        }

        internal void DeleteConfigurationReport(Client requester, string messageId, Guid reportId)
        {
            ReportAndEmailConfiguration deleted;
            lock (sync)
            {
                deleted = reports.FirstOrDefault(r => r.ReportConfiguration.ReportId == reportId);
                reports.Remove(deleted);
                lockHolders.Remove(reportId.ToString());
            }
            if (deleted == null)
                Tell(requester, messageId, false, (client, mid) => client.Answer(
                    new GetConfigurationReportUpdateEventArgs { MessageId = mid, Status = new MessageStatus(Status.Failed, string.Format("There is no report {0}.", reportId)) }));
            else
                Tell(requester, messageId, true, (client, mid) => client.Answer(
                    new GetConfigurationReportUpdateEventArgs { MessageId = mid, Status = new MessageStatus(Status.Success, string.Empty), Config = new ReportAndEmailConfiguration(deleted.ReportConfiguration.Copy(), null) }));
        }

        internal void SendSMTPTest(Client requester, string messageId, SmtpServerConfiguration config, string to, string from)
        {
            MessageStatus status = Mail(config, from, new[] { to }, "SMTP server settings test");
            Tell(requester, messageId, false, (client, mid) => client.Answer(new SendSMTPTestResponseEventArgs { MessageId = mid, MsgStatus = status }));
        }

        internal void SendEmailTest(Client requester, string messageId, ReportAndEmailConfiguration reportConfig, SmtpServerConfiguration smtpConfig)
        {
            MessageStatus status = Mail(smtpConfig, reportConfig.EmailConfiguration.SenderEmailAddress, reportConfig.EmailConfiguration.RecipientEmailAddresses,
                                        "Scheduled report test: " + reportConfig.ReportConfiguration.ReportName);
            Tell(requester, messageId, false, (client, mid) => client.Answer(new SendEmailTestResponseEventArgs { MessageId = mid, MsgStatus = status }));
        }

        static MessageStatus Mail(SmtpServerConfiguration settings, string from, IEnumerable<string> to, string subject)
        {
            try
            {
                using (SmtpClient smtpClient = new SmtpClient(settings.ServerName, settings.Port))
                {
                    if (!string.IsNullOrEmpty(settings.UserName))
                        smtpClient.Credentials = new NetworkCredential(settings.UserName, settings.Password);
                    foreach (string recipient in to)
                        smtpClient.Send(from, recipient, subject, subject);
                }
                return new MessageStatus(Status.OK, string.Empty);
            }
            catch (Exception ex)
            {
                return new MessageStatus(Status.Failed, ex.Message);
            }
        }
    }
}

// Stand-in for SelvoVan.AEReportsAPI, an outside library that no registry serves:
// the requests' commands and the answers' arguments that src/ and the stand-in server use.
using System;
using SelvoVan.AEReportsXML;

namespace SelvoVan.AEReportsAPI
{
    public delegate void RegisterClientResponseEvent(object sender, EventArgs e);

    public enum LockCommand
    {
        RequestLock,
        Lock = RequestLock,
        Renew,
        UnLock,
        Unlock = UnLock
    }

    public enum Status
    {
        OK,
        Success = OK,
        Failed,
        LOCKED,
        LOST_CONNECTION
    }

    public class MessageStatus
    {
        public MessageStatus(Status status, string text)
        {
            Status = status;
            Text = text;
        }

        public Status Status { get; private set; }
        public string Text { get; private set; }
    }

    public class SendSMTPTestResponseEventArgs : EventArgs
    {
        public string MessageId { get; set; }
        public MessageStatus MsgStatus { get; set; }
    }

    public class SendEmailTestResponseEventArgs : EventArgs
    {
        public string MessageId { get; set; }
        public MessageStatus MsgStatus { get; set; }
    }

    public class GetConfigurationSMTPUpdateEventArgs : EventArgs
    {
        public string MessageId { get; set; }
        public MessageStatus Status { get; set; }
        public SmtpServerConfiguration Config { get; set; }
    }

    public class GetConfigurationReportUpdateEventArgs : EventArgs
    {
        public string MessageId { get; set; }
        public MessageStatus Status { get; set; }
        public ReportAndEmailConfiguration Config { get; set; }
    }
}

// Stand-in for SelvoVan.AEReportsXML, an outside library that no registry serves:
// the settings types and lock notices, with only the members that src/ and the stand-in server use.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SelvoVan.AEReportsXML
{
    public enum Frequency
    {
        Daily,
        Hourly
    }

    public class EventType
    {
        public string Description { get; set; }
    }

    /// <summary>A lock counts as held while it has an owner.</summary>
    public class ConfigurationLock
    {
        public string LockOwner { get; set; }

        public bool IsLocked
        {
            get { return !string.IsNullOrEmpty(LockOwner); }
        }

        public void Reset()
        {
            LockOwner = null;
        }
    }

    public class ReportConfiguration
    {
        public Guid ReportId { get; set; }
        public string ReportName { get; set; }
        public string Owner { get; set; }
        public string HostName { get; set; }
        public EventType EventType { get; set; } = new EventType();
        public List<Guid> EmailConfigurationIds { get; set; } = new List<Guid>();

        [XmlIgnore]
        public ConfigurationLock ConfigurationLock { get; set; } = new ConfigurationLock();

        internal ReportConfiguration Copy()
        {
            ReportConfiguration copy = (ReportConfiguration)MemberwiseClone();
            copy.EventType = new EventType { Description = EventType.Description };
            copy.EmailConfigurationIds = new List<Guid>(EmailConfigurationIds);
            copy.ConfigurationLock = new ConfigurationLock { LockOwner = ConfigurationLock.LockOwner };
            return copy;
        }
    }

    public class EmailConfiguration
    {
        public Guid EmailConfigurationId { get; set; }
        public Frequency ReportFrequency { get; set; }
        public DateTime SchedulerStartTime { get; set; } = DateTime.Today;
        public string SenderEmailAddress { get; set; }
        public List<string> RecipientEmailAddresses { get; set; } = new List<string>();

        internal EmailConfiguration Copy()
        {
            EmailConfiguration copy = (EmailConfiguration)MemberwiseClone();
            copy.RecipientEmailAddresses = new List<string>(RecipientEmailAddresses);
            return copy;
        }
    }

    public class ReportAndEmailConfiguration
    {
        public ReportConfiguration ReportConfiguration { get; set; }
        public EmailConfiguration EmailConfiguration { get; set; }

        public ReportAndEmailConfiguration()
        {
        }

        public ReportAndEmailConfiguration(ReportConfiguration reportConfiguration, EmailConfiguration emailConfiguration)
        {
            ReportConfiguration = reportConfiguration;
            EmailConfiguration = emailConfiguration;
        }

        /// <summary>Deep copy.</summary>
        public ReportAndEmailConfiguration(ReportAndEmailConfiguration other)
            : this(other.ReportConfiguration.Copy(), other.EmailConfiguration == null ? null : other.EmailConfiguration.Copy())
        {
        }
    }

    public class AEReportsEmailConfiguration
    {
        public List<ReportConfiguration> ReportConfigurations { get; set; } = new List<ReportConfiguration>();
        public List<EmailConfiguration> EmailConfigurations { get; set; } = new List<EmailConfiguration>();
    }

    public class SmtpServerConfiguration
    {
        public string ServerName { get; set; }
        public int Port { get; set; } = 25;
        public string UserName { get; set; }
        public string Password { get; set; }
        public ConfigurationLock ConfigurationLock { get; set; } = new ConfigurationLock();

        internal SmtpServerConfiguration Copy()
        {
            SmtpServerConfiguration copy = (SmtpServerConfiguration)MemberwiseClone();
            copy.ConfigurationLock = new ConfigurationLock { LockOwner = ConfigurationLock.LockOwner };
            return copy;
        }
    }

    /// <summary>
    /// The state a lock notice carries, as seen by the client that receives it.
    /// </summary>
    [Flags]
    public enum LockState
    {
        None = 0,
        /// <summary>The configuration is locked.</summary>
        Lock = 0x1,
        /// <summary>The receiver's own lock request was carried out.</summary>
        Locked = 0x2,
        /// <summary>The receiver holds the lock.</summary>
        IsLocked = 0x4,
        /// <summary>Another operator holds the lock.</summary>
        LockedByOther = 0x8,
        Unlock = 0x10,
        /// <summary>Changes are under way.</summary>
        Dirty = 0x20,
        LockFail = 0x40,
        LostLock = 0x80,
        /// <summary>The receiver's release was accepted: its last copy from the server stands.</summary>
        ResetAccept = 0x100,
        TCPSocketError = 0x200,
        UpdateSuccessful = Unlock,
        ConfigurationUnLockedByOwner = Unlock
    }

    public class LockEventArgs : EventArgs
    {
        public LockEventArgs(string user, LockState lockState)
        {
            User = user;
            LockState = lockState;
        }

        public string User { get; private set; }
        public LockState LockState { get; private set; }
        public string MessageId { get; set; }
        public string ConfigurationId { get; set; }
    }
}

// Stand-in for SelvoVan.AEReportsCommon, an outside library that no registry serves:
// the operator's name, the lock states' names, where the report template and its editor are,
// and the report template files.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using SelvoVan.AEReportsXML;

namespace SelvoVan.AEReportsCommon
{
    public static class ActivityState
    {
        public const LockState CONFIGURATION_LOCKED = LockState.IsLocked;
        public const LockState CONFIGURATION_LOST_LOCK = LockState.LostLock;
        public const LockState CONFIGURATION_LOCK_FAIL = LockState.LockFail;
        public const LockState CONFIGURATION_UNLOCKED = LockState.Unlock;
        public const LockState CONFIGURATION_DIRTY = LockState.Dirty;
    }

    public static class AEReportsMSMQ
    {
        /// <summary>The current operator's name. A Client takes it when it is created.</summary>
        public static string User { get; set; } = Environment.UserName;
    }

    public static class AEReportsRegistry
    {
        /// <summary>The file the report list writes a template to for the editor; the setting
        /// AEREPORTS_TEMPLATE_PATH (an environment variable) puts it elsewhere.</summary>
        public static string AEReportsTemplatePath
        {
            get
            {
                return Environment.GetEnvironmentVariable("AEREPORTS_TEMPLATE_PATH") ??
                       Path.Combine(Path.GetTempPath(), "AEReportsTemplate.aexml");
            }
        }

        /// <summary>The template editor: by default the stand-in template-editor.sh beside this
        /// library; the setting AEREPORTS_APP_PATH (an environment variable) points elsewhere.</summary>
        public static string AEReportsAppPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("AEREPORTS_APP_PATH") ??
                       Path.Combine(Path.GetDirectoryName(typeof(AEReportsRegistry).Assembly.Location), "template-editor.sh");
            }
        }
    }

    /// <summary>Report templates (*.aexml): a report and its e-mail settings as XML.</summary>
    public static class AEReportsParser
    {
        static readonly XmlSerializer serializer = new XmlSerializer(typeof(ReportAndEmailConfiguration));

        public static void WriteReportTemplate(string path, ReportAndEmailConfiguration config)
        {
            using (FileStream file = File.Create(path))
                serializer.Serialize(file, config);
        }

        /// <summary>
        /// Reads a template, or gives null when the file can't be read. Without a config the
        /// result is a new report with fresh ids; with one, the template's settings go into that
        /// config, which keeps its ids and its lock, and it is returned.
        /// </summary>
        public static ReportAndEmailConfiguration OpenAndParseAEReportsTemplateContent(string path, ReportAndEmailConfiguration config)
        {
            ReportAndEmailConfiguration template;
            try
            {
                using (FileStream file = File.OpenRead(path))
                    template = (ReportAndEmailConfiguration)serializer.Deserialize(file);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
            {
                return null;
            }
            ReportConfiguration report = template.ReportConfiguration;
            EmailConfiguration email = template.EmailConfiguration;
            if (config == null)
            {
                email.EmailConfigurationId = Guid.NewGuid();
                report.ReportId = Guid.NewGuid();
                report.EmailConfigurationIds = new List<Guid> { email.EmailConfigurationId };
                return template;
            }
            report.ReportId = config.ReportConfiguration.ReportId;
            report.EmailConfigurationIds = config.ReportConfiguration.EmailConfigurationIds;
            report.ConfigurationLock = config.ReportConfiguration.ConfigurationLock;
            email.EmailConfigurationId = config.EmailConfiguration.EmailConfigurationId;
            config.ReportConfiguration = report;
            config.EmailConfiguration = email;
            return config;
        }

        /// <summary>
        /// Runs the template editor on templatePath, waits for it to end and returns the template
        /// it saved (see OpenAndParseAEReportsTemplateContent), or null when there is none or the
        /// editor can't start.
        /// </summary>
        public static ReportAndEmailConfiguration CreateReportTemplate(string templatePath, string appPath, ReportAndEmailConfiguration config, Form parentForm)
        {
            try
            {
                using (Process editor = Process.Start(appPath, "\"" + templatePath + "\""))
                    editor.WaitForExit();
            }
            catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is FileNotFoundException)
            {
                return null;
            }
            return OpenAndParseAEReportsTemplateContent(templatePath, config);
        }
    }
}

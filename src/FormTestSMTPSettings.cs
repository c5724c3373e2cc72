using System;
using SelvoVan.CommonClasses;
using System.Windows.Forms;
using SelvoVan.EmailConfigurationControl.Properties;

namespace SelvoVan.EmailConfigurationControl
{
    /// <summary>
    /// Provides the user interface and code for testing the Email Configuration
    /// </summary>
    public partial class FormTestSMTPSettings : Form
    {
        public FormTestSMTPSettings()
        {
            InitializeComponent();
            if (AssemblyInformation.IsFusion)
                this.TopMost = true;
        }

        /// <summary>
        /// Property to get the email from address
        /// </summary>
        public string EmailFrom
        {
            get
            {
                return textEmailFrom.Text;
            }
            set
            {
                textEmailFrom.Text = value;
            }
        }

        /// <summary>
        /// Property to get the email to address for send in email configuration
        /// </summary>
        public string EmailTo
        {
            get
            {
                return textEmailTo.Text;
            }
            set
            {
                textEmailTo.Text = value;
            }
        }

        /// <summary>
        /// Event handler for button send click
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only once both addresses are valid, so it stays open for
            // the user to correct them.
            if (ValidateControl())
                this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Validate from and to email address.
        /// Sets an error on the control if the email address is missing or wrong
        /// </summary>
        /// <returns>bool</returns>
        private bool ValidateControl()
        {
            bool rslt = true;
            // Errors from the previous attempt are removed first. Both fields are then always
            // checked, so each can show its own error at once; when both fail, focus ends on the
            // recipient box because it is focused last.
            errorProvider.Clear();

            //Email From Address
            if (string.IsNullOrEmpty(this.textEmailFrom.Text))
            {
                rslt = false;
                errorProvider.SetError(textEmailFrom, EmailConfigurationControlResources.ReportConfigurationValidationErrorEmailSenderBlank);
                textEmailFrom.Focus();
            }
            else if (!ReportDetailsControl.IsValidEmailAddress(textEmailFrom.Text))
            {
                rslt = false;
                // The address entered fills the {0} placeholder of the message.
                errorProvider.SetError(textEmailFrom, string.Format(EmailConfigurationControlResources.ReportConfigurationValidationErrorEmailAddressInvalid, textEmailFrom.Text));
                textEmailFrom.Focus();
            }

            //Email Address TO
            if (string.IsNullOrEmpty(this.textEmailTo.Text))
            {
                rslt = false;
                errorProvider.SetError(textEmailTo, EmailConfigurationControlResources.ReportConfigurationValidationErrorRecipientListBlank);
                textEmailTo.Focus();
            }
            else if (!ReportDetailsControl.IsValidEmailAddress(textEmailTo.Text))
            {
                rslt = false;
                errorProvider.SetError(textEmailTo, string.Format(EmailConfigurationControlResources.ReportConfigurationValidationErrorEmailAddressInvalid, textEmailTo.Text));
                textEmailTo.Focus();
            }

            return rslt;
        }
    }
}

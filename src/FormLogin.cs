using System;
using System.Threading;
using System.Windows.Forms;
using SelvoVan.AEReportsAPI;
using SelvoVan.AEReportsClient;
using SelvoVan.EmailConfigurationControl.Properties;
using SelvoVan.CommonClasses;

namespace SelvoVan.EmailConfigurationControl
{
    /// <summary>
    /// Email Configuration Login Form - this form is used to connect with server
    /// public client object is created
    /// </summary>
    public partial class FormLogin : Form
    {
        //Application Id.  This will later be passed into the constructor of the client.
        private string applicationId = string.Empty;

        //signalled once the registration answer has arrived
        private ManualResetEvent mreWaitingForRegistration = new ManualResetEvent(true);

        /// <summary>
        /// public member - Stores the name of the server on this object so we can retain the value.  
        /// </summary>
        public string ServerName
        {
            get
            {
                return this.textBoxServer.Text;
            }
            set
            {
                this.textBoxServer.Text = value;
            }
        }

        //Client registered with the server.
        private Client client;

        //RegisterClientResponse event for the client.
        private RegisterClientResponseEvent registerClientResponseEvent;

        /// <summary>
        /// Returns the Client as it was registered with the server.
        /// </summary>
        public Client Client
        {
            get { return this.client; }
        }

        public FormLogin(string applicationId)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            if (AssemblyInformation.IsFusion)
                TopMost = true;

            this.applicationId = applicationId;

            // The handler is kept in a field so every subscription and removal refers to the same
            // delegate.
            this.registerClientResponseEvent = new RegisterClientResponseEvent(client_OnRegisterClientResponse);
        }

        /// <summary>
        /// private member - Represents the connect button click - will register the client with
        /// the server and connect, gets the connection result via event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonConnect_Click(object sender, EventArgs e)
        {
                // The form stays disabled while RegisterClient blocks the UI thread for up to ten
                // seconds.
                Cursor.Current = Cursors.WaitCursor;
                this.Enabled = false;
                try
                {
                    // Errors thrown while creating or registering the client are caught below and
                    // shown to the user.
                    this.RegisterClient(true, true);

                    // Setting DialogResult closes the modal dialog.
                    this.DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message,
                        EmailConfigurationControlResources.ConnectionErrorCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    this.textBoxServer.Focus();
                }
                finally
                {
                    this.Enabled = true;
                    Cursor.Current = Cursors.Default;

                    //tell anyone waiting for registration that we've got the answer.
                    this.mreWaitingForRegistration.Set();
                }
        }

        /// <summary>
        /// Another entry point into the same method that we'll use when we auto-connect.
        /// </summary>
        public void RegisterClient()
        {
            //The dialog is not shown at this point. but the method would get called 
            try
            {
                // For auto-connect no message box is shown; a timeout reaches the caller as an
                // exception instead. The event is set even on failure, so nothing waiting on it is
                // left blocked.
                this.RegisterClient(true, true);
            }
            finally
            {
                //tell anyone waiting for registration that we've got the answer.
                this.mreWaitingForRegistration.Set();
            }
        }

        /// <summary>
        /// Creates a new Client object and registers it with the new server.
        /// </summary>
        /// <param name="hideDialog"></param>
        /// <param name="throwException"></param>
        public void RegisterClient(bool hideDialog, bool throwException)
        {
            // The previous client is detached first, so a reply to an earlier attempt cannot
            // signal the wait for this one.
            if (this.client != null)
                this.client.OnRegisterClientResponse -= this.registerClientResponseEvent;

            this.client = new Client(this.ServerName, this.applicationId);
            this.client.OnRegisterClientResponse += this.registerClientResponseEvent;

            // The event must be reset before RegisterWithServer is called. Resetting it afterwards
            // could wipe out a response that had already arrived, and the wait would then time
            // out.
            this.mreWaitingForRegistration.Reset();

            // The calling thread blocks for up to ten seconds waiting for the response handler. On
            // timeout the handler stays attached to this client, so a late reply still sets the
            // event.
            this.client.RegisterWithServer();

            //wait for client registration response
            if (!this.mreWaitingForRegistration.WaitOne(TimeSpan.FromSeconds(10), false))
            {
                //tell the user that the server couldn't be contacted
                if (!hideDialog)
                    MessageBox.Show(string.Format(EmailConfigurationControlResources.ConnectionTimeoutError, this.textBoxServer.Text),
                        EmailConfigurationControlResources.ConnectionErrorCaption,
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                //indicate to the caller that we failed.
                if(throwException)
                    throw new Exception(string.Format(EmailConfigurationControlResources.ConnectionTimeoutError, this.textBoxServer.Text));
            }
            else
            {
                //remove the event.
                this.client.OnRegisterClientResponse -= this.registerClientResponseEvent;
            }
        }

        /// <summary>
        /// Tell internal waiting events that someone is available.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void client_OnRegisterClientResponse(object sender, System.EventArgs e)
        {
            // Setting the event releases the WaitOne in RegisterClient.
            this.mreWaitingForRegistration.Set();
        }

        /// <summary>
        /// private member - Represents the form shown event - will update gui & sets text box focus
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void FormLogin_Shown(object sender, System.EventArgs e)
        {
            // This sets the Connect button state for whatever ServerName holds when the dialog
            // first appears.
            UpdateGui();
            this.textBoxServer.Focus();
        }

        /// <summary>
        /// private member - Represents the cancel button click - closes the form
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// private member - Represents the serverName text changed - will update gui
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void textBoxServer_TextChanged(object sender, EventArgs e)
        {
            UpdateGui();
        }

        /// <summary>
        /// private member - update form components based on current textbox value
        /// if it is empty - will dis-enable connect button, otherwise enable connect button
        /// </summary>
        private void UpdateGui()
        {
            // Connect is enabled for any non-empty text, including text that is only whitespace.
            this.buttonConnect.Enabled = !string.IsNullOrEmpty(this.textBoxServer.Text);
        }
    }
}

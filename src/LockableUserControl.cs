/*
 * Tracks whether a configuration is locked and by which user, and enables the Apply and Reset
 * buttons only while the current user holds that lock. Setting Client queues one thread-pool loop
 * that blocks on lockSendKeepAlives. UpdateLockState sets that event on a CONFIGURATION_LOCKED
 * event and resets it on a lost, failed or unlocked event, so UpdateLock repeats only in between.
 * Derived controls override the empty virtual hooks, call PrepareToSendRequest before a request,
 * and call CanLeave before navigating away.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using SelvoVan.AEReportsXML;
using SelvoVan.AEReportsClient;
using SelvoVan.AEReportsCommon;
using SelvoVan.EmailConfigurationControl.Properties;

namespace SelvoVan.EmailConfigurationControl {
    public partial class LockableUserControl : UserControl {
        private bool isLocked = false;
        private string user = String.Empty;
        private string configurationId = String.Empty;
        /// <summary>
        /// The setter is private, so only SelfLock, SelfUnlock and UpdateLockState change the lock
        /// flag.
        /// </summary>
        protected bool IsLocked {
            get { return this.isLocked; }
            private set { this.isLocked = value; }
        }
        /// <summary>
        /// Checks the user passed in, not the stored User, against the current user.
        /// </summary>
        protected bool IsLockedByMe(string user) {
            return this.isLocked && IsUserMe(user);
        }
        protected string User {
            get { return this.user; }
            private set { this.user = value; }
        }
        public string ConfigurationId {
            get { return this.configurationId; }
            set { this.configurationId = value; }
        }
        /// <summary>
        /// Assigning this protected field directly skips WireClientEvents, so no keep-alive loop is
        /// queued.
        /// </summary>
        protected Client client = null;
        public Client Client {
            protected get { return this.client; }
            // Setting null does not stop a loop already queued; it keeps calling UpdateLock.
            set {
                this.client = value;
                if (this.client != null) {
                    WireClientEvents();
                }
            }
        }
        protected Transaction transaction = new Transaction();
        protected Transaction Transaction {
            get { return this.transaction; }
            set { this.transaction = value; }
        }
        private bool controlsEnabled = true;
        public bool ControlsEnabled {
            get { return this.controlsEnabled; }
            set { this.controlsEnabled = value; }
        }

        protected delegate void SetCursorDel(Cursor cursor);

        /// <summary>
        /// Starts unsignalled, so the keep-alive loop idles until a CONFIGURATION_LOCKED event or
        /// disposal sets it.
        /// </summary>
        protected ManualResetEvent lockSendKeepAlives = new ManualResetEvent(false);
        private bool keepAliveQueued = false;

        // Constructors

        public LockableUserControl() {
            InitializeComponent();
            // Disposing wakes the keep-alive loop, which then ends.
            this.Disposed += delegate { this.lockSendKeepAlives.Set(); };
        }

        protected virtual void WireClientEvents() {
            // One keep-alive loop for the control, however often Client is set; it renews the
            // lock through whichever Client is set.
            if (!this.keepAliveQueued) {
                this.keepAliveQueued = true;
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.LockKeepAliveThread));
            }
        }

        private void LockKeepAliveThread(object junk) {
            // The loop ends once the control is disposed, so the pool thread does not keep it.
            while (true) {
                // As a manual-reset event, once set it stays open, so every pass runs until Reset
                // is called.
                this.lockSendKeepAlives.WaitOne(Timeout.Infinite, false);
                if (this.IsDisposed)
                    return;
                UpdateLock(this.configurationId);
                // While the event is set, UpdateLock runs about every five seconds plus its own
                // run time.
                Thread.Sleep(TimeSpan.FromSeconds(5));
            }
        }

        public virtual void UpdateGuiState() {
            // Both buttons are enabled only when the stored User matches the current user and
            // IsLocked is true.
            this.buttonApply.Enabled = this.buttonReset.Enabled = 
                IsUserMe(this.User) && this.IsLocked;
        }

        protected virtual void ApplyChanges() {
        }
        protected virtual void ResetChanges(bool showConfirmation) {
        }

        protected virtual void UpdateFromServer() {
        }

        protected void SetEnabled(bool enabled) {
        }

        protected void TSSetCursor(Cursor cursor) {
            // Off the UI thread, this method calls itself again through the blocking Invoke, so
            // the cursor is only set on the thread that owns the control.
            if (this.InvokeRequired) {
                SetCursorDel d = TSSetCursor;
                this.Invoke(d, new object[] { cursor });
                return;
            }
            this.Cursor = cursor;
        }

        protected void SelfLock() {
            this.IsLocked = true;
            // Recording the current user makes IsUserMe(User) true, which UpdateGuiState requires.
            this.User = AEReportsMSMQ.User;
        }
        protected void SelfUnlock() {
            this.IsLocked = false;
            this.User = String.Empty;
        }

        public virtual void UpdateLockState(LockEventArgs lockEvent) {
            // The reported user is stored in every case, and the lock warning shows that same
            // user.
            this.User = lockEvent.User;
            // The flags are tested in this order, so an event carrying both LOCKED and LOST_LOCK
            // bits only opens the keep-alive loop and shows no warning.
            if ((lockEvent.LockState & ActivityState.CONFIGURATION_LOCKED) != 0) {
                this.lockSendKeepAlives.Set();
            } else if ((lockEvent.LockState & ActivityState.CONFIGURATION_LOST_LOCK) != 0 ||
                       (lockEvent.LockState & ActivityState.CONFIGURATION_LOCK_FAIL) != 0) {
                this.lockSendKeepAlives.Reset();
                MessageBox.Show(
                    string.Format(
                        EmailConfigurationControlResources.ConfigurationLocked,
                        lockEvent.User
                    ),
                    EmailConfigurationControlResources.ConfigurationLockedCaption,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
            } else if ((lockEvent.LockState & ActivityState.CONFIGURATION_UNLOCKED) != 0) {
                this.lockSendKeepAlives.Reset();
                // Clears the owner stored above, so an unlocked event leaves User empty.
                this.user = String.Empty;
            }
            // IsLocked follows only the DIRTY bit, whichever branch ran. For example, an event
            // with LOCKED but not DIRTY starts keep-alives yet leaves IsLocked false.
            this.IsLocked = ((lockEvent.LockState & ActivityState.CONFIGURATION_DIRTY) != 0);
        }

        public static bool IsUserMe(string user) {
            // With ignoreCase true, "ABC" and "abc" count as the same user.
            return String.Compare(user, AEReportsMSMQ.User, true) == 0;
        }

        protected virtual void EnableConfigurationChangedEvents() {
        }
        protected virtual void DisableConfigurationChangedEvents() {
        }

        protected virtual void GetLock(string id) {
            // The base version only records the id, which the keep-alive loop later passes to
            // UpdateLock.
            this.configurationId = id;
        }
        protected virtual void UpdateLock(string id) {
            // The keep-alive loop calls this with configurationId itself, so the base version
            // stores the same value back.
            this.configurationId = id;
        }


        private void buttonApply_Click(object sender, EventArgs e) {
            ApplyChanges();
        }
        private void buttonReset_Click(object sender, EventArgs e) {
            ResetChanges(true);
        }

        protected bool PrepareToSendRequest(out string messageId) {
            // A new GUID string for each request goes both to the caller and to transaction.Start.
            messageId = Guid.NewGuid().ToString();
            // Controls are marked disabled and the wait cursor is shown before Start runs; nothing
            // here restores them when Start returns false.
            this.ControlsEnabled = false;
            TSSetCursor(Cursors.WaitCursor);
            this.UpdateGuiState();
            return this.transaction.Start(messageId);
        }

        public virtual bool CanLeave() {
            if (this.IsLocked) {
                // Yes leaves without calling ResetChanges, No calls ResetChanges(false) so no
                // second confirmation is asked, and Cancel keeps the user on this control.
                DialogResult dr = MessageBox.Show(
                    EmailConfigurationControlResources.ConfigurationModifiedWarning,
                    EmailConfigurationControlResources.ConfigurationModifiedWarningCaption,
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question
                );
                if (dr == DialogResult.Cancel) {
                    return false;
                }
                else if (dr != DialogResult.Yes) {
                    this.ResetChanges(false);
                }
            }
            return true;
        }
    }
}

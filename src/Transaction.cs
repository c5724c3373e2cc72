using System;

namespace SelvoVan.EmailConfigurationControl
{
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Thread-safe collection of active messageIDs
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// Start and Finish wait at most 10 seconds for the mutex; on timeout Start returns false
        /// and Finish reports the id as not found.
        /// </summary>
        readonly TimeSpan mutexTimeout;
        List<string> messageIds = new List<string>();
        readonly Mutex locked = new Mutex(false);

        public Transaction()
        {
            mutexTimeout = TimeSpan.FromSeconds(10);
        }

        /// <summary>
        /// Starts a new transaction
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        internal bool Start(string messageId)
        {
            // Need to maintain a list of pending MessageIds
            if (locked.WaitOne(mutexTimeout, false))
            {
                // Duplicate ids are allowed, and each Finish removes only one occurrence.
                messageIds.Add(messageId);
                locked.ReleaseMutex();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Ends a transaction and removes it from the list of active transactions 
        /// </summary>
        /// <param name="messageId"></param>
        /// <returns></returns>
        internal bool Finish(string messageId)
        {
            var found = false;
            if (locked.WaitOne(mutexTimeout, false))
            {
                // An unknown id, or a second Finish for the same id, returns false, so reply
                // handlers can tell their own requests apart from others.
                if (messageIds.Contains(messageId))
                {
                    messageIds.Remove(messageId);
                    found = true;
                }
                locked.ReleaseMutex();
            }

            return found;
        }
    }
}

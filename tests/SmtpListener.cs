/*
 * Runs a minimal SMTP server on a loopback port chosen by the system, so tests can check which
 * mails were sent. The constructor starts listening and starts a background thread that takes one
 * connection at a time and holds a short dialogue with it. After each message body, that thread
 * records "sender -> recipient" in Mails. Dispose stops the listener, which ends the accept loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SelvoVan.EmailConfigurationControl.Tests
{
    /// <summary>A loopback SMTP server that takes every mail and keeps its sender and recipient.</summary>
    sealed class SmtpListener : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free port, and Port reports which one it picked.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Filled on the server thread while holding a lock on the list itself.
        /// </summary>
        public readonly List<string> Mails = new List<string>();

        public SmtpListener()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        void Serve()
        {
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                        Converse(reader, writer);
            }
            catch (SocketException)
            {
                // stopped
            }
        }

        void Converse(StreamReader reader, StreamWriter writer)
        {
            string from = null, to = null, line;
            writer.WriteLine("220 localhost");
            while ((line = reader.ReadLine()) != null)
            {
                // The uppercase copy is used only for matching, and addresses are cut from the
                // original line so their case is kept; 10 and 8 are the lengths of the two
                // prefixes.
                string command = line.ToUpperInvariant();
                if (command.StartsWith("MAIL FROM:"))
                    from = line.Substring(10).Trim('<', '>', ' ');
                else if (command.StartsWith("RCPT TO:"))
                    to = line.Substring(8).Trim('<', '>', ' ');
                // When a message has several recipients, only the last RCPT TO address is
                // recorded.
                if (command == "DATA")
                {
                    writer.WriteLine("354 go on");
                    // Skips the body up to the lone dot that ends it.
                    while (reader.ReadLine() != ".") { }
                    lock (Mails)
                        Mails.Add(from + " -> " + to);
                }
                // After DATA, this 250 acknowledges the finished message.
                writer.WriteLine(command == "QUIT" ? "221 bye" : "250 OK");
                if (command == "QUIT")
                    return;
            }
        }

        public void Dispose()
        {
            // The blocked AcceptTcpClient then throws a SocketException, which Serve catches to
            // end its thread.
            listener.Stop();
        }
    }
}

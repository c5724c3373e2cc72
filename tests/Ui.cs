using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using SelvoVan.AEReportsClient;
using SelvoVan.AEReportsCommon;
using SelvoVan.EmailConfigurationControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelvoVan.EmailConfigurationControl.Tests
{
    /// <summary>
    /// Runs every test's controls on one UI thread that keeps pumping messages between tests, so
    /// that answers from the server reach each control on the thread that created it.
    /// </summary>
    static class Ui
    {
        public const string OtherOperator = "other-operator";
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        static Ui()
        {
            // Each panel with a Client keeps a pool thread for its lock keep-alive.
            ThreadPool.SetMinThreads(64, 64);
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    Action next;
                    if (work.TryTake(out next, 20))
                        next();
                    Application.DoEvents();
                }
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action test)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { test(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static void Pump(int milliseconds = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                Thread.Sleep(5);
            } while (DateTime.Now < end);
        }

        /// <summary>A private or protected field of a control, such as one of its buttons.</summary>
        public static T Get<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        /// <summary>Shows the controls in a window of their own, as a host program does.</summary>
        public static Form Host(params Control[] controls)
        {
            Form form = new Form { Width = 900, Height = 600 };
            foreach (Control control in controls)
            {
                control.Dock = DockStyle.Fill;
                form.Controls.Add(control);
            }
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// Runs action; each modal dialog that opens meanwhile is handed to handle, which closes it.
        /// </summary>
        public static void WithDialogs(Action<Form> handle, Action action)
        {
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !before.Contains(f)).ToArray())
                        handle(form);
                };
                timer.Start();
                action();
                Pump();
            }
        }

        /// <summary>Runs action, answers each message box with answer and returns their texts.</summary>
        public static List<string> Answering(DialogResult answer, Action action)
        {
            List<string> texts = new List<string>();
            WithDialogs(form =>
            {
                texts.Add(MessageText(form));
                form.DialogResult = answer;
            }, action);
            return texts;
        }

        static string MessageText(Form messageBox)
        {
            return Get<string>(messageBox, "msgbox_text");
        }

        /// <summary>A Client registered through the login dialog's auto-connect, for user.</summary>
        public static Client Connect(string user = null)
        {
            string me = AEReportsMSMQ.User;
            AEReportsMSMQ.User = user ?? me;
            try
            {
                FormLogin login = new FormLogin("tests") { ServerName = "localhost" };
                login.RegisterClient();
                return login.Client;
            }
            finally
            {
                AEReportsMSMQ.User = me;
            }
        }
    }
}

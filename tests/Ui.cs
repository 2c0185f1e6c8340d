using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One interface thread with a message loop for every test; forms are made and touched through Call.
    /// </summary>
    public static class Ui
    {
        static Form Host;

        static Ui()
        {
            // The thread must not touch Host while this type is still being set up.
            ManualResetEventSlim Ready = new ManualResetEventSlim();
            Form f = null;
            Thread t = new Thread(() =>
            {
                // Mono's own paint slips in windows the tests leave open must not end this loop.
                Application.ThreadException += (sender, e) => Console.WriteLine(e.Exception);
                f = new Form();
                IntPtr h = f.Handle;
                Ready.Set();
                Application.Run();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            Ready.Wait();
            Host = f;
        }

        public static T Call<T>(Func<T> Run)
        {
            return (T)Host.Invoke(Run);
        }

        public static void Call(Action Run)
        {
            Host.Invoke(Run);
        }

        public static void Post(Action Run)
        {
            Host.BeginInvoke(Run);
        }

        static HashSet<Form> Taken = new HashSet<Form>();

        /// <summary>
        /// Closes an open message box, on whatever thread showed it, and gives its text; null when none is open.
        /// </summary>
        public static string TakeMessage()
        {
            Form Box = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.IsHandleCreated && f.Visible && !Taken.Contains(f));
            if (Box == null)
                return null;
            Taken.Add(Box);
            // Let the box's loop settle first: Mono trips over a box closed while it opens.
            Thread.Sleep(300);
            string Text = (string)Box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box);
            // As a user does: the message box's own button ends its loop.
            Button Ok = ((Button[])Box.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Box))[0];
            Box.BeginInvoke((Action)Ok.PerformClick);
            return Text;
        }

        public static string WaitMessage()
        {
            string Text = null;
            WaitFor(() => (Text = TakeMessage()) != null);
            return Text;
        }

        /// <summary>
        /// Polls until the condition holds or ten seconds pass.
        /// </summary>
        public static bool WaitFor(Func<bool> Cond)
        {
            DateTime End = DateTime.Now.AddSeconds(10);
            while (!Cond())
            {
                if (DateTime.Now > End)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }
    }
}

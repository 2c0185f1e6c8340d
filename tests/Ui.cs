using System;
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

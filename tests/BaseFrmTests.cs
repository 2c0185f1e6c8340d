/*
 * Checks three things: work given to SyncLoad runs on a thread other than the form's, SyncBack
 * callbacks run on the form's thread, and closing the form stops a load that is still running.
 */
using System.Threading;
using SysBaseFrm;
using Xunit;

namespace Tests
{
    public class BaseFrmTests
    {
        [Fact]
        public void SyncLoadRunsOffTheUiThreadAndSyncBackOnItAndCloseAbortsUnfinishedLoads()
        {
            BaseFrm Frm = Ui.Call(() => { BaseFrm f = new BaseFrm(); f.Show(); return f; });
            int UiId = Ui.Call(() => Thread.CurrentThread.ManagedThreadId);
            int LoadId = 0, BackId = 0;
            object Got = null;
            // SyncBack hands its second argument to the callback, so Got ends up holding the load
            // thread's id. The wait also requires the finished load to have left tList.
            Frm.SyncLoad(a => Frm.SyncBack(b => { BackId = Thread.CurrentThread.ManagedThreadId; Got = b; }, LoadId = Thread.CurrentThread.ManagedThreadId), "prm");
            Assert.True(Ui.WaitFor(() => Got != null && Frm.tList.Count == 0));
            Assert.NotEqual(UiId, LoadId);
            Assert.Equal(UiId, BackId);
            Assert.Equal(LoadId, Got);

            bool Started = false, Finished = false;
            Frm.SyncLoad(a => { Started = true; Thread.Sleep(2000); Finished = true; });
            Assert.True(Ui.WaitFor(() => Started));
            Ui.Call(() => Frm.Close());
            // This wait is longer than the load's two-second sleep, so Finished would be true if
            // Close had not stopped the load.
            Thread.Sleep(2500);
            Assert.False(Finished);
        }
    }
}

/*
 * Checks TcpHelper acting as a center that collects points. Each point connects, reports a name
 * and URL with SetInfo, and raises or lowers its count. The center keeps one TcpModel per point in
 * TcpLst, and GetReqModel hands out the live point with the smallest count. A point that exits is
 * dropped from the list. Messages arrive asynchronously, so each step waits until the center shows
 * the expected count before asserting.
 */
using System.Linq;
using System.Threading;
using Reference.Implement;
using Xunit;

namespace Tests
{
    public class TcpHelperTests
    {
        static int Count(TcpHelper Center, string Name)
        {
            TcpModel m = Center.GetModelByName(Name);
            // Returns -1 for a point not yet registered, so a wait for count 0 cannot pass before
            // SetInfo has arrived.
            return m == null ? -1 : m.Count;
        }

        [Fact]
        public void CenterHandsOutTheLeastLoadedLivePoint()
        {
            int Port = StandIn.FreePort();
            TcpHelper Center = new TcpHelper();
            Center.CreateListen("127.0.0.1", Port);
            // Listening again replaces the listener.
            Center.CreateListen("127.0.0.1", Port);
            TcpHelper A = new TcpHelper(), B = new TcpHelper();
            A.CreateConnect("127.0.0.1", Port);
            A.SetInfo("A", "http://a/");
            Assert.True(Ui.WaitFor(() => Count(Center, "A") == 0));
            B.CreateConnect("127.0.0.1", Port);
            // A SetInfo longer than the center's 100-byte reads, then two counts without a wait:
            // sent before the center reads, they arrive together.
            string UrlB = "http://b/" + new string('b', 100);
            B.SetInfo("B", UrlB);
            B.AddCount();
            B.AddCount();
            // The long URL must be joined across reads, and both counts taken out of the merged
            // data, to give 2.
            Assert.True(Ui.WaitFor(() => Count(Center, "B") == 2));
            Assert.Equal("http://a/", Center.GetModelByName("A").PointUrl);
            Assert.Equal(UrlB, Center.GetModelByName("B").PointUrl);
            Assert.Null(Center.GetModelByName("C"));

            // A at count 0 beats B at 2.
            Assert.Same(Center.GetModelByName("A"), Center.GetReqModel());
            A.AddCount();
            Assert.True(Ui.WaitFor(() => Count(Center, "A") == 1));
            // At 1 against 2, A is still handed out.
            Assert.Same(Center.GetModelByName("A"), Center.GetReqModel());
            A.AddCount();
            Assert.True(Ui.WaitFor(() => Count(Center, "A") == 2));
            A.AddCount();
            Assert.True(Ui.WaitFor(() => Count(Center, "A") == 3));
            B.DecCount();
            Assert.True(Ui.WaitFor(() => Count(Center, "B") == 1));
            // With A at 3 and B at 1, B is now handed out.
            Assert.Same(Center.GetModelByName("B"), Center.GetReqModel());

            // B leaves the list and does not come back; A is handed out.
            B.Exit();
            Assert.True(Ui.WaitFor(() => Center.TcpLst.Count == 1));
            Thread.Sleep(1500);
            Assert.Equal(new[] { "A" }, Center.TcpLst.Select(m => m.PointName));
            Assert.Same(Center.GetModelByName("A"), Center.GetReqModel());
            A.Exit();
            Assert.True(Ui.WaitFor(() => Center.TcpLst.Count == 0));
            // With no point left, GetReqModel gives null.
            Assert.Null(Center.GetReqModel());
        }
    }
}

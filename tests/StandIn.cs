using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Reference.Implement;
using Reference.Interface;

namespace Tests
{
    /// <summary>
    /// The stand-in server in the test process, on a free port, over its own copy of TestData.json.
    /// The listener is bound at once; it answers only after Serve.
    /// </summary>
    public class StandIn : IDisposable
    {
        public string Dir;
        public string Url;
        public IModuleHelper Ctrl;
        HttpListener Lsn;

        public StandIn()
        {
            Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(Dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestData.json"), Dir + "data.json");
            Ctrl = SysServer.Program.Start(Dir, "admin", "admin", "0");
            Url = "http://127.0.0.1:" + FreePort() + "/";
            Lsn = new HttpListener();
            Lsn.Prefixes.Add(Url);
            Lsn.Start();
            ModuleBase.FastUrl = Url;
            ModuleBase.beFast = true;
            // The server's own checks come back over HTTP in this one process: two connections a host are too few.
            ServicePointManager.DefaultConnectionLimit = 100;
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int Port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return Port;
        }

        public void Serve()
        {
            Thread t = new Thread(() => SysServer.Program.Serve(Lsn, Ctrl));
            t.IsBackground = true;
            t.Start();
        }

        public string Log()
        {
            return File.Exists(Dir + "interface.log") ? File.ReadAllText(Dir + "interface.log") : "";
        }

        public void Dispose()
        {
            Lsn.Close();
        }
    }
}

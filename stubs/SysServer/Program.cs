// Stand-in for the application server: hosts SysModule and answers the client's POSTs over HTTP.
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Reference.Implement;
using Reference.Interface;

namespace SysServer
{
    public class Program
    {
        static void Main(string[] args)
        {
            IModuleHelper Ctrl = Start(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["AdminUser"], ConfigurationManager.AppSettings["AdminPwd"], ConfigurationManager.AppSettings["Test"]);
            HttpListener Lsn = new HttpListener();
            Lsn.Prefixes.Add(ConfigurationManager.AppSettings["Url"]);
            Lsn.Start();
            Console.WriteLine("SysServer listening on " + ConfigurationManager.AppSettings["Url"]);
            Serve(Lsn, Ctrl);
        }

        /// <summary>
        /// 建立宿主并注册系统模块
        /// </summary>
        public static IModuleHelper Start(string Dir, string AdminUser, string AdminPwd, string Test)
        {
            ModuleHelper Ctrl = new ModuleHelper(AdminUser, AdminPwd, Test);
            Ctrl.Register(new SysModule(Dir), new AssemblyHelper("", "SysServer.exe", "SysServer", "SysModule"));
            return Ctrl;
        }

        /// <summary>
        /// 每个请求的表单字段 JsonStr 以透传方式交给宿主，直到监听停止
        /// </summary>
        public static void Serve(HttpListener Lsn, IModuleHelper Ctrl)
        {
            while (Lsn.IsListening)
            {
                HttpListenerContext Ctx;
                try
                {
                    Ctx = Lsn.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(a => Answer(Ctx, Ctrl));
            }
        }

        static void Answer(HttpListenerContext Ctx, IModuleHelper Ctrl)
        {
            string JsonStr = HttpUtility.ParseQueryString(new StreamReader(Ctx.Request.InputStream, Encoding.UTF8).ReadToEnd())["JsonStr"] ?? "";
            CrossHelper Cross = new CrossHelper();
            Cross.AddFast();
            string Res;
            try
            {
                Res = Ctrl.Run(JsonHelper.GetRequest(JsonStr).InterfaceId, JsonStr, Cross);
            }
            catch (Exception ex)
            {
                Res = JsonHelper.CreateResult(null, false, ex.Message, "");
            }
            byte[] Bs = Encoding.UTF8.GetBytes(Res);
            Ctx.Response.ContentType = "application/json; charset=utf-8";
            Ctx.Response.OutputStream.Write(Bs, 0, Bs.Length);
            Ctx.Response.Close();
        }
    }
}

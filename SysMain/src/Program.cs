/*
 * Client entry point: sets ModuleBase's FastUrl and beFast before FrmMain is created, then opens
 * FrmMain with the login passed as six command-line arguments.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using Reference.Implement;
using SysModel;

namespace SysMain
{
    static class Program
    {
        /// <summary>
        /// 登录信息按 LogInfo 构造顺序传入：Id LogUser LogPwd UserName OrgCode OrgName
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            ModuleBase.FastUrl = ConfigurationManager.AppSettings["FastUrl"];
            ModuleBase.beFast = true;
            // Fewer than six arguments throws here.
            Application.Run(new FrmMain(new LogInfo(args[0], args[1], args[2], args[3], args[4], args[5])));
        }
    }
}

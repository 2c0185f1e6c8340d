// Stand-in launcher: takes the login from its settings instead of asking for it, brings Bin up to date, starts Bin/SysMain.exe.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FileUpdate;
using Reference.Implement;

namespace SysRun
{
    public class Program
    {
        static void Main(string[] args)
        {
            NameValueCollection S = ConfigurationManager.AppSettings;
            ModuleBase.FastUrl = S["FastUrl"];
            ModuleBase.beFast = true;
            Update("Bin");
            string Login = string.Join(" ", new[] { "Id", "LogUser", "LogPwd", "UserName", "OrgCode", "OrgName" }.Select(k => "\"" + S[k] + "\""));
            Process.Start(AppDomain.CurrentDomain.BaseDirectory + "Bin/SysMain.exe", Login);
        }

        /// <summary>
        /// 按服务端更新 BaseDirectory 下的 ClientPath 目录，逐页下载新增和变化的文件
        /// </summary>
        static void Update(string ClientPath)
        {
            string Path = AppDomain.CurrentDomain.BaseDirectory + ClientPath;
            Directory.CreateDirectory(Path);
            FileUpdateHelper Helper = new FileUpdateHelper();
            Helper.GetFile(Path, Path, true);
            SysUpdate.FileUpdate Upd = new SysUpdate.FileUpdate(ClientPath);
            object Chk = Upd.CheckFile(Helper.dic);
            Upd.CalcTotal(Chk);
            Dictionary<string, Dictionary<string, FileUpdateModel>> Lst = JsonHelper.DeserializeObject<Dictionary<string, Dictionary<string, FileUpdateModel>>>(JsonHelper.Serialize(Chk));
            foreach (FileUpdateModel File in Lst["New"].Values.Concat(Lst["Upd"].Values))
            {
                while (Upd.Update(File))
                    File.Page++;
                Console.WriteLine(Upd.pct + "% " + File.SubPath + "/" + File.FileName);
            }
        }
    }
}

// Stand-in for the application server: the module that answers the client's interfaces from data.json and the Update folder.
using System;
using System.IO;
using System.Linq;
using FileUpdate;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Reference.AttributeBase;
using Reference.Common;
using Reference.Implement;

namespace SysServer
{
    /// <summary>
    /// 系统接口模块
    /// </summary>
    [AttributeLoad("SYS", "系统接口")]
    public class SysModule : BasePower
    {
        string Dir;
        static object Lock = new object();

        /// <summary>
        /// Dir 下放 data.json、interface.log 和更新目录 Update
        /// </summary>
        public SysModule(string Dir)
        {
            this.Dir = Dir;
        }

        JObject Data()
        {
            lock (Lock)
                return JObject.Parse(File.ReadAllText(Dir + "data.json"));
        }

        static JToken User(JObject D, string LogUser)
        {
            return D["Users"].FirstOrDefault(u => (string)u["LogUser"] == LogUser);
        }

        static string Answer(bool IsSucc, string ErrMsg)
        {
            return JsonHelper.CreateResult(null, IsSucc, IsSucc ? "" : ErrMsg, "");
        }

        [AttributeLoad("SYS_CheckUser", "检查用户密码")]
        public string CheckUser(string JsonStr)
        {
            string Prm = JsonHelper.GetRequest(JsonStr).JsonStr;
            JToken U = User(Data(), JsonHelper.GetJsonStrVal(Prm, "LogUser"));
            return Answer(U != null && (string)U["LogPwd"] == JsonHelper.GetJsonStrVal(Prm, "LogPwd"), "用户名或密码错误");
        }

        [AttributeLoad("SYS_CheckUserOrg", "检查用户组织")]
        public string CheckUserOrg(string JsonStr)
        {
            RequestHelper req = JsonHelper.GetRequest(JsonStr);
            JToken U = User(Data(), JsonHelper.GetJsonStrVal(req.JsonStr, "LogUser"));
            return Answer(U != null && U["Orgs"].Any(o => (string)o == req.OrgCode), "用户不属于组织" + req.OrgCode);
        }

        [AttributeLoad("SYS_CheckPermission", "检查接口权限")]
        public string CheckPermission(string JsonStr)
        {
            string Prm = JsonHelper.GetRequest(JsonStr).JsonStr;
            string Id = JsonHelper.GetJsonStrVal(Prm, "CheckInterfaceId");
            JToken U = User(Data(), JsonHelper.GetJsonStrVal(Prm, "LogUser"));
            return Answer(U != null && U["Power"].Any(p => (string)p == Id), "无权调用接口" + Id);
        }

        [AttributeLoad("SYS_LogInterface", "记录接口调用")]
        public string LogInterface(string JsonStr)
        {
            string Prm = JsonHelper.GetRequest(JsonStr).JsonStr;
            string Line = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), JsonHelper.GetJsonStrVal(Prm, "LogUser"),
                JsonHelper.GetJsonStrVal(Prm, "InterfaceId"), JsonHelper.GetJsonStrVal(Prm, "RunDesc"), JsonHelper.GetJsonStrVal(Prm, "PrmStr"));
            lock (Lock)
                File.AppendAllText(Dir + "interface.log", Line + Environment.NewLine);
            return Answer(true, "");
        }

        [AttributeLoad("SYS_GetUserOrg", "用户的组织", EnAttr.NotCheckOrg)]
        public string GetUserOrg(string JsonStr)
        {
            JObject D = Data();
            JToken U = User(D, JsonHelper.GetJsonStrVal(JsonHelper.GetRequest(JsonStr).JsonStr, "LogUser"));
            var Rows = D["Orgs"].Where(o => U["Orgs"].Any(c => (string)c == (string)o["Code"]))
                .Select(o => new { Code = (string)o["Code"], Name = (string)o["Name"] }).ToList();
            return JsonHelper.CreateResult(UIHelper.DataGridLoadData(Rows.Count, Rows));
        }

        [AttributeLoad("SYS_GetUserMenu", "用户的菜单")]
        public string GetUserMenu(string JsonStr)
        {
            RequestHelper req = JsonHelper.GetRequest(JsonStr);
            string Type = JsonHelper.GetJsonStrVal(req.JsonStr, "Type");
            var Rows = Data()["Menus"].Where(m => (string)m["Type"] == Type && (string)m["OrgCode"] == req.OrgCode)
                .Select(m => new { Group = (string)m["Group"], Name = (string)m["Name"], Path = (string)m["Path"], FileName = (string)m["FileName"], FormClass = (string)m["FormClass"] }).ToList();
            return JsonHelper.CreateResult(UIHelper.DataGridLoadData(Rows.Count, Rows));
        }

        [AttributeLoad("SYS_SetDefOrgSalf", "设置默认组织", EnAttr.NotCheckPower)]
        public string SetDefOrgSalf(string JsonStr)
        {
            RequestHelper req = JsonHelper.GetRequest(JsonStr);
            lock (Lock)
            {
                JObject D = Data();
                User(D, req.LogUser)["DefOrg"] = req.OrgCode;
                File.WriteAllText(Dir + "data.json", D.ToString(Formatting.Indented));
            }
            return Answer(true, "");
        }

        [AttributeLoad("SYS_GetUpdateList", "待更新的文件", EnAttr.NotCheckLog)]
        [AttributeLog(EnLog.NotLog)]
        public string GetUpdateList(string JsonStr)
        {
            string ChkList = JsonHelper.GetJsonStrVal(JsonHelper.GetRequest(JsonStr).JsonStr, "ChkList", "{}");
            FileUpdateHelper Helper = new FileUpdateHelper();
            Helper.GetFile(Dir + "Update", Dir + "Update");
            return JsonHelper.CreateResult(new { UpdFile = Helper.CheckFile(Helper.dic, JsonHelper.DeserializeObject<System.Collections.Generic.Dictionary<string, FileUpdateModel>>(ChkList)) });
        }

        [AttributeLoad("SYS_UpdateFile", "下载文件的一页", EnAttr.NotCheckLog)]
        [AttributeLog(EnLog.NotLog)]
        public string UpdateFile(string JsonStr)
        {
            FileUpdateModel File = JsonHelper.DeserializeObject<FileUpdateModel>(JsonHelper.GetJsonStrVal(JsonHelper.GetRequest(JsonStr).JsonStr, "UpdFile", ""));
            return JsonHelper.CreateResult(new { UpdFile = new FileUpdateHelper().GetFileData(File) });
        }
    }
}

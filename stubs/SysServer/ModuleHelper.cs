// Stand-in for the application server: a plain host of the project's module classes.
using System;
using System.Collections.Generic;
using Reference.Implement;
using Reference.Interface;

namespace SysServer
{
    /// <summary>
    /// 模块宿主：登记模块的接口映射，按接口号调用
    /// </summary>
    public class ModuleHelper : IModuleHelper
    {
        Dictionary<string, RunHelper> DicRun = new Dictionary<string, RunHelper>();
        Dictionary<string, IModuleBase> DicModule = new Dictionary<string, IModuleBase>();
        AdminHelper Admin;
        string Test;

        public ModuleHelper(string AdminUser, string AdminPwd, string Test)
        {
            Admin = new AdminHelper(AdminUser, AdminPwd);
            this.Test = Test;
        }

        public string Register(IModuleBase Module, AssemblyHelper Asm)
        {
            string Res = Module.Register(this, Asm);
            Dictionary<string, RunHelper> Dic = JsonHelper.DeserializeObject<Dictionary<string, RunHelper>>(JsonHelper.GetJsonStrVal(Res, "DicRun", "{}"));
            foreach (RunHelper rh in Dic.Values)
            {
                rh.Asm = Asm;
                DicRun[rh.InterfaceId] = rh;
                DicModule[rh.InterfaceId] = Module;
            }
            return Res;
        }

        public string Run(RunHelper rh)
        {
            IModuleBase Module = DicModule[rh.InterfaceId];
            // RunBefore 返回 null、"" 或成功结果时才继续
            string Before = Module.RunBefore(rh);
            if (!string.IsNullOrEmpty(Before) && !JsonHelper.GetResult(Before).IsSucc)
                return Before;
            return Module.RunAfter(Module.Run(rh), rh);
        }

        public string Run(string InterfaceId, string JsonStr = "", CrossHelper CrossDic = null)
        {
            if (!DicRun.ContainsKey(InterfaceId))
                return JsonHelper.CreateResult(null, false, "接口" + InterfaceId + "不存在", "");
            RunHelper rh = DicRun[InterfaceId].Copy();
            rh.JsonStr = JsonStr;
            rh.CrossDic = CrossDic;
            return Run(rh);
        }

        public AdminHelper GetAdmin()
        {
            return Admin;
        }

        public string GetTest()
        {
            return Test;
        }

        // 以下成员项目代码不调用
        public void ClearDicRun(List<string> LstRunId, bool BeAll) => throw new NotImplementedException();
        public Dictionary<string, RunHelper> GetDicRun() => throw new NotImplementedException();
        public void SetDicRun(List<RunHelper> LstRh) => throw new NotImplementedException();
        public void ClearDicDll(List<string> LstDoMainName, bool BeAll = false) => throw new NotImplementedException();
        public void SetDicDll(List<AdHelper> LstAh) => throw new NotImplementedException();
        public Dictionary<string, AdHelper> GetDicDll() => throw new NotImplementedException();
        public string GetIp() => throw new NotImplementedException();
        public string GetPort() => throw new NotImplementedException();
        public string GetHost() => throw new NotImplementedException();
        public void SetNetInfo(string Ip, string Port, string Host) => throw new NotImplementedException();
        public string LoadDll(AssemblyHelper Asm) => throw new NotImplementedException();
        public AdminHelper InitAdmin() => throw new NotImplementedException();
        public string SetAdmin(string LogUser, string LogPwd) => throw new NotImplementedException();
        public string InitTest() => throw new NotImplementedException();
        public string SetTest(string test) => throw new NotImplementedException();
        public List<AssemblyHelper> GetLoadDll() => throw new NotImplementedException();
        public List<string> GetLoadRun() => throw new NotImplementedException();
        public Dictionary<string, string> GetDllPath() => throw new NotImplementedException();
        public string UnLoad(string DoMainName, bool BeAll = false) => throw new NotImplementedException();
        public string SetConfigDll(AssemblyHelper asm) => throw new NotImplementedException();
        public string DelConfigDll(AssemblyHelper asm) => throw new NotImplementedException();
        public TcpNetHelper GetTcpNetInfo() => throw new NotImplementedException();
        public TcpHelper GetTcpHelper() => throw new NotImplementedException();
        public void InitTcpNetInfo() => throw new NotImplementedException();
        public TcpModel GetReqModel() => throw new NotImplementedException();
        public void CreateListen() => throw new NotImplementedException();
        public void CreateConnect() => throw new NotImplementedException();
        public void AddCount() => throw new NotImplementedException();
        public void DecCount() => throw new NotImplementedException();
        public string GetHostUrl() => throw new NotImplementedException();
        public string GetPageUrl() => throw new NotImplementedException();
    }
}

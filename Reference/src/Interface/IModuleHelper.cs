/*
 * Contract for the host that manages modules. It keeps dictionaries of RunHelper and AdHelper
 * entries keyed by string, loads, registers and unloads assemblies, and runs modules by RunHelper
 * or by InterfaceId. It also holds admin and test settings, network and TCP details, and URLs.
 */
using System;
using System.Collections.Generic;
using Reference.Implement;

namespace Reference.Interface
{
    public interface IModuleHelper
    {
        /// <summary>
        /// BeAll has no default here, unlike ClearDicDll, so every caller must pass it.
        /// </summary>
        void ClearDicRun(List<string> LstRunId, bool BeAll);
        Dictionary<string, RunHelper> GetDicRun();
        void SetDicRun(List<RunHelper> LstRh);

        void ClearDicDll(List<string> LstDoMainName, bool BeAll = false);
        void SetDicDll(List<AdHelper> LstAh);
        Dictionary<string, AdHelper> GetDicDll();
        
        string GetIp();
        string GetPort();
        string GetHost();
        /// <summary>
        /// GetIp, GetPort and GetHost read back the three strings set here.
        /// </summary>
        void SetNetInfo(string Ip, string Port, string Host);

        /// <summary>
        /// 正式加载DLL
        /// </summary>
        string LoadDll(AssemblyHelper Asm);

        /// <summary>
        /// 注册动态库调用
        /// </summary>
        string Register(IModuleBase Module, AssemblyHelper Asm);
        /// <summary>
        /// 获取模块实际功能
        /// </summary>
        string Run(RunHelper rh);
        /// <summary>
        /// Overload addressed by an InterfaceId string, with an optional JSON string (empty by
        /// default) and a CrossHelper (null by default).
        /// </summary>
        string Run(String InterfaceId, String JsonStr = "", CrossHelper CrossDic = null);

        AdminHelper GetAdmin();
        AdminHelper InitAdmin();
        string SetAdmin(String LogUser, String LogPwd);

        string GetTest();
        string InitTest();
        string SetTest(string test);

        List<AssemblyHelper> GetLoadDll();
        List<String> GetLoadRun();
        Dictionary<string, string> GetDllPath();
        /// <summary>
        /// BeAll defaults to false, matching ClearDicDll.
        /// </summary>
        string UnLoad(string DoMainName, bool BeAll = false);
        string SetConfigDll(AssemblyHelper asm);
        string DelConfigDll(AssemblyHelper asm);

        TcpNetHelper GetTcpNetInfo();
        TcpHelper GetTcpHelper();
        void InitTcpNetInfo();
        TcpModel GetReqModel();
        void CreateListen();
        void CreateConnect();
        void AddCount();
        void DecCount();

        string GetHostUrl();
        string GetPageUrl();
    }
}

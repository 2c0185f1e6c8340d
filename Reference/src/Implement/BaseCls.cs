/*
 * Gates and logs module calls. RunBefore rejects internal-method calls whose CrossDic Source is
 * "Fast" unless rh.IsFix is set or the control's test flag is "1". It then admits the configured
 * admin credentials directly and skips the user check when eAttr is NotCheckLog. Otherwise it
 * sends a SYS_CheckUser request through ModuleBase.CrossCall. RunAfter runs the base hook, then
 * records each non-admin call whose eLog is Normal through SYS_LogInterface. Both hooks parse
 * rh.JsonStr as a request and take the admin pair from ModuleBase.GetCtrl().GetAdmin().
 */
using System.Collections.Generic;
using System.Runtime;
using Reference.Interface;
using Reference.Common;
using Reference.Implement;

namespace Reference.Implement
{
    /// <summary>
    /// 底层库:系统调用文件--验证类
    /// </summary>
    /// 不进行权限控制
    /// 不进行组织渠道
public class BaseCls : ModuleBase
    {
        public override string RunBefore(RunHelper rh)
        {
            // 透传状态下，若不是跨服务被调用，则不可调用内置方法
            if ((rh.CrossDic.GetValue("Source", null) == "Fast") && (rh.IsFix == "")
                && (ModuleBase.GetCtrl().GetTest() != "1"))
                return JsonHelper.CreateResult(null, false, "不允许调用内部方法", "");

            RequestHelper req = JsonHelper.GetRequest(rh.JsonStr);
            AdminHelper ah = ModuleBase.GetCtrl().GetAdmin();
            // Admin means an exact string match on both the login user and the password against
            // the configured admin pair.
            bool IsAdmin = ah.AdminUser == req.LogUser
                 && ah.AdminPwd == req.LogPwd;

            if (IsAdmin) return JsonHelper.CreateResult(null, true, "", "");

            // 判断记录方式：不进行用户检查
            // 那么无需进行用户权限判断
            if (rh.eAttr == EnAttr.NotCheckLog) return base.RunBefore(rh);

            string TranJson = JsonHelper.GetJsonStrVal(req.JsonStr, "TranJson", "");

            // The caller's credentials and TranJson travel in the payload, while the outer request
            // is built under the admin account, so the checking interface itself runs as admin.
            Dictionary<string, object> dic = JsonHelper.MakeDic("LogUser", req.LogUser,
                "LogPwd", req.LogPwd, "TranJson", TranJson);
          
            string swJson = JsonHelper.CreateRequest("SYS_CheckUser",
                ah.AdminUser, ah.AdminPwd, req.OrgCode, dic);

            string swRes = ModuleBase.CrossCall(swJson, null);
            ResultHelper result = JsonHelper.GetResult(swRes);
            if (result.IsSucc)
            {
                // A fresh success result is returned rather than swRes, so nothing from the check
                // response reaches the caller on success.
                return JsonHelper.CreateResult(null, true, "", "");
            }

            // On failure the raw SYS_CheckUser response is passed back unchanged, so its error
            // message reaches the caller.
            return swRes;
        }

        /// <summary>
        /// 开端后,写日志,一定要用
        /// 内置的日志管理当前日志
        /// </summary>
        /// <param name="rh"></param>
        /// <returns></returns>
        public override string RunAfter(string RunResult, RunHelper rh)
        {
            // The base hook runs first, but its return value is discarded and RunResult is what
            // gets returned.
            base.RunAfter(RunResult, rh);

            RequestHelper req = JsonHelper.GetRequest(rh.JsonStr);
            AdminHelper ah = ModuleBase.GetCtrl().GetAdmin();

            bool IsAdmin = ah.AdminUser == req.LogUser &&
                ah.AdminPwd == req.LogPwd;

            // 这里需要有用户名 密码判断的开启
            // 当不可判断用户的情况下 无法记录日志
            if (IsAdmin == false)
            {
                if (rh.eLog == EnLog.Normal)
                {
                    string TranJson = JsonHelper.GetJsonStrVal(req.JsonStr, "TranJson", "");
                    Dictionary<string, object> dic = JsonHelper.MakeDic("InterfaceId", req.InterfaceId, 
                        "RunDesc", rh.RunDesc,"LogUser", req.LogUser,
                        "PrmStr", req.JsonStr);
                    // TranJson is added in a second MakeDic call onto the existing dictionary
                    // rather than in the first call.
                    dic = JsonHelper.MakeDic(dic, "TranJson", TranJson);
                    string swJson = JsonHelper.CreateRequest("SYS_LogInterface",
                        ah.AdminUser, ah.AdminPwd,req.OrgCode, dic);
                    // The logging response is ignored, so a failed log write never changes the
                    // result returned to the caller.
                    ModuleBase.CrossCall(swJson,null);
                }
            }

            return RunResult;
        }

    }
}

/*
 * Adds a permission check on top of BaseOrg. Only calls whose eAttr is Normal are checked here,
 * through SYS_CheckPermission. Every other attribute is passed to BaseOrg. On the Normal path the
 * admin pair bypasses the check, and neither the Fast-source guard nor the user or organisation
 * checks run.
 */
using System.Collections.Generic;
using System.Runtime;
using Reference.Interface;
using Reference.Common;
using Reference.Implement;

namespace Reference.Implement
{
    /// <summary>
    /// 底层库:系统调用文件--验证系统权限
    /// </summary>
    /// 加入权限控制
public class BasePower : BaseOrg
    {
        /// <summary>
        /// Any eAttr but Normal skips the permission check and hands the call to BaseOrg, which
        /// decides between the user and organisation checks.
        /// </summary>
        public override string RunBefore(RunHelper rh)
        {
            // 判断权限属性：不进行主调用检查，那么无需权限判断
            if (rh.eAttr != EnAttr.Normal) return base.RunBefore(rh);

            RequestHelper req = JsonHelper.GetRequest(rh.JsonStr);
            AdminHelper ah = ModuleBase.GetCtrl().GetAdmin();

            bool IsAdmin = ah.AdminUser == req.LogUser
                && ah.AdminPwd == req.LogPwd;

            if (IsAdmin) return JsonHelper.CreateResult(null, true, "", "");

            string TranJson = JsonHelper.GetJsonStrVal(req.JsonStr, "TranJson", "");

            // CheckInterfaceId names the called interface, so access is checked for the method
            // being invoked, while the outer request's own interface is SYS_CheckPermission.
            Dictionary<string, object> dic = JsonHelper.MakeDic("CheckInterfaceId", req.InterfaceId,
                "OrgCode", req.OrgCode, "LogUser", req.LogUser);
            dic = JsonHelper.MakeDic(dic, "TranJson", TranJson);

            string swJson = JsonHelper.CreateRequest("SYS_CheckPermission",
                 ah.AdminUser, ah.AdminPwd, req.OrgCode, dic);

            string swRes = ModuleBase.CrossCall(swJson, null);
            ResultHelper result = JsonHelper.GetResult(swRes);
            if (result.IsSucc)
            {
                return JsonHelper.CreateResult(null, true, "", "");
            }

            // When permission is denied, the raw SYS_CheckPermission response is returned, so its
            // message reaches the caller.
            return swRes;
        }

    }
}

/*
 * Extends BaseCls with an organisation check. After the same Fast-source guard and admin bypass,
 * eAttr NotCheckLog or NotCheckOrg falls back to BaseCls, which repeats those steps and then
 * applies its own user check. Any other attribute asks SYS_CheckUserOrg whether LogUser may act
 * for the request's OrgCode. RunAfter logging is inherited unchanged from BaseCls.
 */
using System.Collections.Generic;
using System.Runtime;
using Reference.Interface;
using Reference.Common;
using Reference.Implement;

namespace Reference.Implement
{
    /// <summary>
    /// 底层库:系统调用文件--验证机构业务
    /// </summary>
    /// 不进行权限控制
    /// 不进行用户控制
public class BaseOrg : BaseCls
    {
        public override string RunBefore(RunHelper rh)
        {
            // 透传状态下，若不是跨服务被调用，则不可调用内置方法
            if ((rh.CrossDic.GetValue("Source", null) == "Fast") && (rh.IsFix == "")
                && (ModuleBase.GetCtrl().GetTest() != "1"))
                return JsonHelper.CreateResult(null, false, "不允许调用内部方法", "");

            RequestHelper req = JsonHelper.GetRequest(rh.JsonStr);
            AdminHelper ah = ModuleBase.GetCtrl().GetAdmin();

            bool IsAdmin = ah.AdminUser == req.LogUser
                && ah.AdminPwd == req.LogPwd;

            if (IsAdmin) return JsonHelper.CreateResult(null, true, "", "");
            
            // 判断记录方式：不进行用户检查
            // 那么无需进行用户权限判断
            // 判断是否不进行用户检查
            // 如果不进行用户检查
            // 也无需进行机构判断
            if ((rh.eAttr == EnAttr.NotCheckLog)
                || (rh.eAttr == EnAttr.NotCheckOrg))
                return base.RunBefore(rh);

            string TranJson = JsonHelper.GetJsonStrVal(req.JsonStr, "TranJson", "");

            // The organisation code is not in the payload; it goes in as the OrgCode argument of
            // the outer request.
            Dictionary<string, object> dic = JsonHelper.MakeDic("TranJson", TranJson,"LogUser"
                ,req.LogUser);

            string swJson = JsonHelper.CreateRequest("SYS_CheckUserOrg",
                 ah.AdminUser, ah.AdminPwd, req.OrgCode, dic);

            string swRes = ModuleBase.CrossCall(swJson, null);
            ResultHelper result = JsonHelper.GetResult(swRes);
            if (result.IsSucc)
            {
                return JsonHelper.CreateResult(null, true, "", "");
            }

            // A failed check returns the SYS_CheckUserOrg response as is, carrying its error
            // message back to the caller.
            return swRes;
        }

    }
}

/*
 * Defines the modules that ModuleTests loads. PowerModule is a BasePower with four interfaces,
 * each returning something recognizable. ClsModule is a BaseCls with one interface. The
 * AttributeLoad flags (NotCheckPower, NotCheckOrg, NotCheckLog) and AttributeLog decide which
 * checks and which logging each interface gets.
 */
using System;
using Reference.AttributeBase;
using Reference.Common;
using Reference.Implement;

namespace Tests
{
    /// <summary>
    /// Modules that exist only for the module framework's tests.
    /// </summary>
    [AttributeLoad("TEST", "测试模块")]
    public class PowerModule : BasePower
    {
        [AttributeLoad("T_Plain", "普通")]
        public string Plain(string JsonStr)
        {
            return JsonHelper.CreateResult("plain:" + JsonHelper.GetRequest(JsonStr).JsonStr);
        }

        [AttributeLoad("T_Cross", "跨模块", EnAttr.NotCheckPower)]
        public string Cross(string JsonStr, CrossHelper CrossDic)
        {
            // Source shows which CrossHelper reached the method: Local, Mine or Fast in the tests.
            return JsonHelper.CreateResult("cross:" + CrossDic.GetValue("Source"));
        }

        [AttributeLoad("T_User", "只查用户", EnAttr.NotCheckOrg)]
        public string UserOnly(string JsonStr)
        {
            return JsonHelper.CreateResult("user");
        }

        [AttributeLoad("T_Throw", "出错", EnAttr.NotCheckLog)]
        [AttributeLog(EnLog.NotLog)]
        public string Throw(string JsonStr)
        {
            // Always throws, so the tests can see how a failing method turns into an error result.
            throw new InvalidOperationException("boom");
        }
    }

    public class ClsModule : BaseCls
    {
        [AttributeLoad("T_Cls", "内部方法")]
        public string Inner(string JsonStr)
        {
            return JsonHelper.CreateResult("inner");
        }
    }
}

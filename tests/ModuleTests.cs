/*
 * Exercises ModuleBase through PowerModule and ClsModule. It covers the interface map that
 * Register returns, dispatch by Run and TestCall, and CrossCall run in-process or over HTTP. It
 * also covers the user, organization, permission and log checks. Host registers both modules with
 * a StandIn controller and resets the static ModuleBase.beFast. Call wraps a request, passes it
 * through CrossCall and parses the reply, so every test drives the same static entry point.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Reference.Common;
using Reference.Implement;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ModuleBase and the checks of BaseCls, BaseOrg and BasePower in the stand-in host.
    /// </summary>
    public class ModuleTests
    {
        static StandIn Host()
        {
            StandIn Srv = new StandIn();
            Srv.Ctrl.Register(new PowerModule(), new AssemblyHelper());
            Srv.Ctrl.Register(new ClsModule(), new AssemblyHelper());
            // beFast is static, so each host sets it back to false; one test turns it on, and that
            // would otherwise change where later CrossCalls run.
            ModuleBase.beFast = false;
            return Srv;
        }

        static ResultHelper Call(string InterfaceId, string LogUser, string LogPwd, string OrgCode = "O1", CrossHelper CrossDic = null)
        {
            // A null CrossDic makes CrossCall run in-process with its own source, which T_Cross
            // reports as Local.
            return JsonHelper.GetResult(ModuleBase.CrossCall(JsonHelper.CreateRequest(InterfaceId, LogUser, LogPwd, OrgCode, "{}"), CrossDic));
        }

        [Fact]
        public void RegisterMapsInterfacesWithIsFixOnlyForBasePower()
        {
            JObject Map = JObject.Parse(new PowerModule().Register(null, new AssemblyHelper()));
            Assert.Equal("测试模块", (string)Map["ClsRun"]);
            // The DicRun keys follow the order in which the methods are declared in PowerModule.
            Assert.Equal(new[] { "T_Plain", "T_Cross", "T_User", "T_Throw" }, ((JObject)Map["DicRun"]).Properties().Select(x => x.Name));
            // IsFix numbers BasePower's interfaces 1 to 4 in that order, while the BaseCls
            // interface checked at the end gets an empty IsFix.
            Assert.Equal("1", (string)Map["DicRun"]["T_Plain"]["IsFix"]);
            Assert.Equal("2", (string)Map["DicRun"]["T_Cross"]["IsFix"]);
            Assert.Equal("3", (string)Map["DicRun"]["T_User"]["IsFix"]);
            Assert.Equal("4", (string)Map["DicRun"]["T_Throw"]["IsFix"]);
            // eLog comes from AttributeLog, and a method without one reports Normal.
            Assert.Equal((int)EnLog.NotLog, (int)Map["DicRun"]["T_Throw"]["eLog"]);
            Assert.Equal((int)EnLog.Normal, (int)Map["DicRun"]["T_Plain"]["eLog"]);
            Assert.Equal("Cross", (string)Map["DicRun"]["T_Cross"]["MethodName"]);
            Assert.Equal("", (string)JObject.Parse(new ClsModule().Register(null, new AssemblyHelper()))["DicRun"]["T_Cls"]["IsFix"]);
        }

        [Fact]
        public void RunDispatchesBothFormsAndTurnsAThrowIntoAFailure()
        {
            PowerModule M = new PowerModule();
            CrossHelper Cross = new CrossHelper();
            Cross.AddFast();
            string Req = JsonHelper.CreateRequest("T_Plain", "u1", "p1", "O1", "{}");
            Assert.Equal("plain:{}", JsonHelper.GetResult(M.Run(new RunHelper { MethodName = "Plain", JsonStr = Req })).JsonStr);
            // After AddFast, Cross carries Source Fast, which the two-argument method echoes back;
            // Run picks the form that takes the CrossHelper.
            Assert.Equal("cross:Fast", JsonHelper.GetResult(M.Run(new RunHelper { MethodName = "Cross", JsonStr = Req, CrossDic = Cross })).JsonStr);
            // The InvalidOperationException thrown inside Throw comes back as a failed result
            // instead of escaping Run.
            ResultHelper Err = JsonHelper.GetResult(M.Run(new RunHelper { MethodName = "Throw", JsonStr = Req }));
            Assert.False(Err.IsSucc);
            Assert.StartsWith("模块方法Throw调用错误", Err.ErrMsg);

            // TestCall picks the method from the interface id in the request, and an unregistered
            // id fails.
            Assert.Equal("plain:{}", JsonHelper.GetResult(M.TestCall(Req)).JsonStr);
            Assert.False(JsonHelper.GetResult(M.TestCall(JsonHelper.CreateRequest("T_None", "", "", ""))).IsSucc);
            // IsCallThis is true for an id this module registered and false for one it did not.
            Assert.True(M.IsCallThis(Req));
            Assert.False(M.IsCallThis(JsonHelper.CreateRequest("SYS_GetUserOrg", "", "", "")));
        }

        [Fact]
        public void CrossCallRunsLocallyOrOverHttp()
        {
            using (StandIn Srv = Host())
            {
                Assert.Equal("cross:Local", Call("T_Cross", "admin", "admin").JsonStr);
                // A given CrossDic without InterfaceUrl stays local and keeps its source.
                CrossHelper Cross = new CrossHelper();
                Cross.SetValue("Source", "Mine");
                Assert.Equal("cross:Mine", Call("T_Cross", "admin", "admin", "O1", Cross).JsonStr);

                Srv.Serve();
                Cross.SetValue("InterfaceUrl", Srv.Url);
                // With InterfaceUrl set, the call goes to the served host, which answers with
                // Source Fast, and the key is gone from Cross afterwards.
                Assert.Equal("cross:Fast", Call("T_Cross", "admin", "admin", "O1", Cross).JsonStr);
                Assert.False(Cross.CrossDic.ContainsKey("InterfaceUrl"));
                ModuleBase.beFast = true;
                // With beFast on, even a call without a CrossDic takes that route.
                Assert.Equal("cross:Fast", Call("T_Cross", "admin", "admin").JsonStr);

                // A free port with nothing listening makes the remote call fail, and the failure
                // comes back as a result with the message prefix rather than as an exception.
                ModuleBase.FastUrl = "http://127.0.0.1:" + StandIn.FreePort() + "/";
                ResultHelper Err = Call("T_Cross", "admin", "admin");
                Assert.False(Err.IsSucc);
                Assert.StartsWith("远程调用失败:", Err.ErrMsg);
            }
        }

        [Fact]
        public void ChecksGuardUserOrganizationAndPermission()
        {
            using (StandIn Srv = Host())
            {
                CrossHelper Fast = new CrossHelper();
                Fast.AddFast();
                string Req = JsonHelper.CreateRequest("T_Cls", "admin", "admin", "O1", "{}");
                // Run with the Fast dictionary is refused for a BaseCls interface, while the same
                // interface runs when called through CrossCall.
                Assert.Equal("不允许调用内部方法", JsonHelper.GetResult(Srv.Ctrl.Run("T_Cls", Req, Fast)).ErrMsg);
                Assert.Equal("inner", Call("T_Cls", "admin", "admin").JsonStr);
                Assert.Equal("用户名或密码错误", Call("T_Cls", "u1", "bad").ErrMsg);

                // The admin passes every check; NotCheckLog asks for no user at all.
                Assert.Equal("plain:{}", Call("T_Plain", "admin", "admin", "O9").JsonStr);
                // User nobody with an empty password reaches the method, because only the method's
                // own error comes back.
                Assert.StartsWith("模块方法Throw调用错误", Call("T_Throw", "nobody", "").ErrMsg);

                // NotCheckOrg lets u1 in under O9 without an organization check, but the password
                // is still checked.
                Assert.Equal("user", Call("T_User", "u1", "p1", "O9").JsonStr);
                Assert.Equal("用户名或密码错误", Call("T_User", "u1", "bad").ErrMsg);

                // NotCheckPower skips the permission check but not the organization check: u1
                // belongs to O2 and u2 does not.
                Assert.Equal("cross:Local", Call("T_Cross", "u1", "p1", "O2").JsonStr);
                Assert.Equal("用户不属于组织O2", Call("T_Cross", "u2", "p2", "O2").ErrMsg);

                // The default organization O1 passes for both users, so u2 is refused only for
                // lacking permission on T_Plain.
                Assert.Equal("plain:{}", Call("T_Plain", "u1", "p1").JsonStr);
                Assert.Equal("无权调用接口T_Plain", Call("T_Plain", "u2", "p2").ErrMsg);
            }
        }

        [Fact]
        public void RunAfterLogsOnlyNonAdminCallsThatAreLogged()
        {
            using (StandIn Srv = Host())
            {
                Call("T_Plain", "u1", "p1");
                Call("T_Plain", "admin", "admin");
                Call("T_Throw", "u1", "p1");
                // Of the three calls, only u1's T_Plain is written: admin calls are not logged,
                // and T_Throw is marked NotLog.
                string[] Lines = Srv.Log().Trim().Split('\n');
                Assert.Single(Lines);
                // A logged line holds the user, the interface id, the display name and the request
                // JSON, separated by tabs.
                Assert.Contains("\tu1\tT_Plain\t普通\t{}", Lines[0]);
            }
        }
    }
}

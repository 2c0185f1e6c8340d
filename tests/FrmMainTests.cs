/*
 * Drives FrmMain the way Program starts it, with a fresh StandIn server for each test. Covers the
 * labels, the menus built from the server's answers, module tabs, switching organization, saving
 * the default organization, and error messages. Each test opens the window through Open and waits
 * in Settle until the menu bar is filled. It then reads or clicks controls found by name. Windows
 * are collected so that Dispose can hide them once the test ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SysBaseFrm;
using SysMain;
using SysModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// FrmMain against the stand-in server. FrmMain is never closed: its FormClosed ends the process.
    /// </summary>
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this list only ever holds the windows of
        /// the current test.
        /// </summary>
        List<Form> Opened = new List<Form>();

        // Hidden, not closed: a window left showing only slows Mono's later tests.
        public void Dispose()
        {
            Opened.ForEach(f => Ui.Call(() => f.Hide()));
        }

        /// <summary>
        /// The fields follow LogInfo's order: Id, LogUser, LogPwd, UserName, OrgCode, OrgName.
        /// Login("bad") therefore changes only the password, and the last two arguments pick the
        /// starting organization.
        /// </summary>
        static LogInfo Login(string LogPwd = "p1", string OrgCode = "O1", string OrgName = "总部")
        {
            return new LogInfo("1", "u1", LogPwd, "张三", OrgCode, OrgName);
        }

        // As Program starts it; the server answers once the window has its handle.
        FrmMain Open(StandIn Srv, LogInfo Info)
        {
            FrmMain Frm = Ui.Call(() => { FrmMain f = new FrmMain(Info); f.Show(); return f; });
            Opened.Add(Frm);
            Srv.Serve();
            return Frm;
        }

        /// <summary>
        /// Searches child controls at every depth. Indexing [0] throws when no control has that
        /// name, which fails the test at once instead of yielding null.
        /// </summary>
        static T Find<T>(Form Frm, string Name) where T : Control
        {
            return (T)Frm.Controls.Find(Name, true)[0];
        }

        static string Text(Form Frm, string Name)
        {
            return Ui.Call(() => Find<Control>(Frm, Name).Text);
        }

        /// <summary>
        /// Keeps only ToolStripMenuItem entries. The dashed line expected in the organization menu
        /// survives this filter, so it is a menu item with that text rather than a
        /// ToolStripSeparator.
        /// </summary>
        static List<ToolStripMenuItem> Items(ToolStripItemCollection Coll)
        {
            return Coll.OfType<ToolStripMenuItem>().ToList();
        }

        static List<string> Menus(Form Frm)
        {
            return Ui.Call(() => Items(Find<MenuStrip>(Frm, "MenuTop").Items).Select(i => i.Text).ToList());
        }

        /// <summary>
        /// First throws when the top menu or the entry is missing, so each lookup also asserts that
        /// the entry exists.
        /// </summary>
        static ToolStripMenuItem Item(Form Frm, string Top, string Name)
        {
            return Ui.Call(() => Items(Items(Find<MenuStrip>(Frm, "MenuTop").Items).First(i => i.Text == Top).DropDownItems).First(i => i.Text == Name));
        }

        // Waits for both loads, closing the messages they show, and gives those messages.
        static List<string> Settle(Form Frm)
        {
            List<string> Msgs = new List<string>();
            // Settling means the bar ends with the logout entry and the first menu holds more than
            // its separator and set-default entries, so at least one organization has arrived.
            // Messages are taken on every poll so that none is lost before that point.
            Assert.True(Ui.WaitFor(() =>
            {
                string m = Ui.TakeMessage();
                if (m != null)
                    Msgs.Add(m);
                return Ui.Call(() =>
                {
                    List<ToolStripMenuItem> Top = Items(Find<MenuStrip>(Frm, "MenuTop").Items);
                    return Top.Count > 1 && Top.Last().Text == "注销" && Top[0].DropDownItems.Count > 2;
                });
            }));
            return Msgs;
        }

        [Fact]
        public void StartShowsTickingTimeUserAndOrganization()
        {
            using (StandIn Srv = new StandIn())
            {
                FrmMain Frm = Open(Srv, Login());
                Settle(Frm);
                // The user label is UserName followed by LogUser in brackets, and the organization
                // label is the OrgName from the login.
                Assert.Equal("张三(u1)", Text(Frm, "lbUser"));
                Assert.Equal("总部", Text(Frm, "lbOrg"));
                string Time = null;
                // The clock label starts empty. The test waits for a first tick, checks the text
                // parses as a date, then waits for the text to change to prove it keeps ticking.
                Assert.True(Ui.WaitFor(() => (Time = Text(Frm, "lbTime")) != ""));
                Assert.True(DateTime.TryParse(Time, out DateTime t));
                Assert.True(Ui.WaitFor(() => Text(Frm, "lbTime") != Time));
                // Laid out by FrmMain_Resize, the status bar lies inside the window's client area.
                Ui.Call(() => Frm.Size = new System.Drawing.Size(600, 400));
                Assert.True(Ui.Call(() => Find<Control>(Frm, "pMain").Bottom <= Frm.ClientSize.Height));
            }
        }

        [Fact]
        public void MenusAreGroupsInFirstSeenOrderAndMissingFormsSaySo()
        {
            using (StandIn Srv = new StandIn())
            {
                FrmMain Frm = Open(Srv, Login());
                List<string> Msgs = Settle(Frm);
                // Groups appear in the order they are first met, between the fixed
                // switch-organization entry on the left and logout on the right.
                Assert.Equal(new[] { "切换组织", "A", "B", "注销" }, Menus(Frm));
                Assert.Equal(new[] { "总部", "分部", "-----------------------", "设置默认当前组织" },
                    Ui.Call(() => Items(Item(Frm, "切换组织", "总部").Owner.Items).Select(i => i.Text).ToArray()));
                Assert.Equal(new[] { "表单", "缺文件" }, Ui.Call(() => Items(Item(Frm, "A", "表单").Owner.Items).Select(i => i.Text).ToArray()));
                // LoadForm's message for the missing file
                Assert.Single(Msgs);
                ToolStripMenuItem NoFile = Item(Frm, "A", "缺文件");
                // Both the entry whose file is missing and the one whose class is missing show the
                // same lost-component message when clicked.
                Ui.Post(() => NoFile.PerformClick());
                Assert.Equal("界面组件丢失", Ui.WaitMessage());
                ToolStripMenuItem NoClass = Item(Frm, "B", "缺类");
                Ui.Post(() => NoClass.PerformClick());
                Assert.Equal("界面组件丢失", Ui.WaitMessage());
            }
        }

        [Fact]
        public void MenuItemOpensItsFormInATabAndDoubleClickClosesIt()
        {
            using (StandIn Srv = new StandIn())
            {
                FrmMain Frm = Open(Srv, Login());
                Settle(Frm);
                ToolStripMenuItem It = Item(Frm, "A", "表单");
                // Opening one entry adds exactly one tab, titled with the entry's name.
                Ui.Call(() => It.PerformClick());
                TabControl Tab = Find<TabControl>(Frm, "TabMain");
                Assert.Equal(new[] { "表单" }, Ui.Call(() => Tab.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray()));
                // The tab's first control is the module form itself. It shares the main window's
                // UserInfo instance and is embedded as a borderless, non-top-level form that fills
                // the page.
                BaseFrm Page = Ui.Call(() => (BaseFrm)Tab.SelectedTab.Controls[0]);
                Assert.Equal("Tests.TabFrm", Page.GetType().FullName);
                Assert.Same(Frm.UserInfo, Page.UserInfo);
                Assert.False(Page.TopLevel);
                Assert.Equal(FormBorderStyle.None, Page.FormBorderStyle);
                Assert.Equal(DockStyle.Fill, Page.Dock);
                Assert.True(Ui.Call(() => Page.Visible));

                // A double click on the strip focuses it first.
                Ui.Call(() => Tab.Focus());
                // OnDoubleClick is protected, so it is raised through reflection; closing the
                // selected tab this way leaves no tabs.
                Ui.Call(() => typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Tab, new object[] { EventArgs.Empty }));
                Assert.Equal(0, Ui.Call(() => Tab.TabPages.Count));
            }
        }

        [Fact]
        public void SwitchingOrganizationClearsTabsAndReloadsItsMenus()
        {
            using (StandIn Srv = new StandIn())
            {
                FrmMain Frm = Open(Srv, Login());
                Settle(Frm);
                ToolStripMenuItem It = Item(Frm, "A", "表单");
                Ui.Call(() => It.PerformClick());
                // The user works in the tab before switching: the focus is inside it.
                Ui.Call(() => Find<TabControl>(Frm, "TabMain").SelectedTab.Controls[0].Controls[0].Focus());
                ToolStripMenuItem Org = Item(Frm, "切换组织", "分部");
                Ui.Call(() => Org.PerformClick());
                // Switching empties the tabs at once and updates the label and UserInfo.OrgCode
                // before the menus reload.
                Assert.Equal(0, Ui.Call(() => Find<TabControl>(Frm, "TabMain").TabPages.Count));
                Assert.Equal("分部", Text(Frm, "lbOrg"));
                Assert.Equal("O2", Frm.UserInfo.OrgCode);
                Settle(Frm);
                // Only the new organization's group is left, so the old group menus are removed
                // rather than appended to.
                Assert.Equal(new[] { "切换组织", "C", "注销" }, Menus(Frm));
                // There are still four entries, so the reload did not add the organizations a
                // second time.
                Assert.Equal(4, Ui.Call(() => Item(Frm, "切换组织", "分部").Owner.Items.Count));
            }
        }

        [Fact]
        public void SettingTheDefaultMarksItOrShowsTheServersMessage()
        {
            using (StandIn Srv = new StandIn())
            {
                FrmMain Frm = Open(Srv, Login("p1", "O2", "分部"));
                Settle(Frm);
                ToolStripMenuItem Def = Item(Frm, "切换组织", "设置默认当前组织");
                Ui.Post(() => Def.PerformClick());
                // On success the label gains the default marker and data.json records the
                // organization. The expected text has a space after the colon, as indented
                // Json.NET output writes it.
                Assert.Equal("设置成功", Ui.WaitMessage());
                Assert.Equal("分部(默认)", Text(Frm, "lbOrg"));
                Assert.Contains("\"DefOrg\": \"O2\"", File.ReadAllText(Srv.Dir + "data.json"));

                // Replacing O2 with O9 everywhere in the data leaves the user outside O2. The
                // second attempt is refused with the user-not-in-organization message, and the
                // label keeps its earlier marker.
                File.WriteAllText(Srv.Dir + "data.json", File.ReadAllText(Srv.Dir + "data.json").Replace("\"O2\"", "\"O9\""));
                Ui.Post(() => Def.PerformClick());
                Assert.Equal("用户不属于组织O2", Ui.WaitMessage());
                Assert.Equal("分部(默认)", Text(Frm, "lbOrg"));
            }
        }

        [Fact]
        public void FailingCallsShowTheirMessage()
        {
            using (StandIn Srv = new StandIn())
            {
                // The menus still load: SYS_GetUserMenu checks the permission alone.
                Open(Srv, Login("bad"));
                // The two messages come in no fixed order; one of them must be the wrong-password
                // error.
                Assert.Contains("用户名或密码错误", new[] { Ui.WaitMessage(), Ui.WaitMessage() });
            }
            using (StandIn Srv = new StandIn())
            {
                // Disposing before Open leaves nothing to answer, so each of the two loads reports
                // a failed remote call.
                Srv.Dispose();
                Open(Srv, Login());
                Assert.StartsWith("远程调用失败:", Ui.WaitMessage());
                Assert.StartsWith("远程调用失败:", Ui.WaitMessage());
            }
        }
    }
}

/*
 * Builds the main shell window for a logged-in user: a top menu, a tab area and a bottom bar
 * showing time, user and organization. The constructor stores the login info and calls Init, which
 * starts the clock and calls LoadMenu. LoadMenu adds the org-switch item, has GetUserOrg fill its
 * drop-down, then requests the user's menu rows and groups them into top-level items. Each leaf
 * item holds a form Type found by LoadForm, and clicking it makes AddTab host a new instance in a
 * tab. Switching organization changes UserInfo and calls LoadMenu again; the resize handler lays
 * out the panels and reshapes the window region.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;
using SysBaseFrm;
using SysCtrl;
using Reference.Implement;
using SysModel;

namespace SysMain
{
    public partial class FrmMain : FormEX
    {
        /// <summary>
        /// UserInfo is assigned before Init, because Init and every menu request read it. Closing
        /// the form waits 500 ms and then calls Environment.Exit(0), which ends the whole process
        /// rather than just this window.
        /// </summary>
        public FrmMain(LogInfo UserInfo)
        {
            InitializeComponent();
            this.Resize += FrmMain_Resize;
            this.UserInfo = UserInfo;
            this.FormClosed += (a, e) =>
            {                 
                Thread.Sleep(500);
                Environment.Exit(0);
            };
            Init();
        }
        /// <summary>
        /// These two lists run in parallel: lstGroup[i] is a group name and lstGroupItemTop[i] is
        /// its top-level menu item, so an index found in one is used in the other.
        /// </summary>
        List<string> lstGroup = new List<string>();
        List<ToolStripMenuItem> lstGroupItemTop = new List<ToolStripMenuItem>();
        private void FrmMain_Resize(object sender, EventArgs e)
        {
            pMain.Left = 0;
            // pMain sits 32 pixels plus the menu height below the top and fills the rest of the
            // form.
            pMain.Top = 32 + MenuTop.Height;
            pMain.Width = this.Width - 1;
            pMain.Height = this.Height - 32 - MenuTop.Height - 1;
            TabMain.Dock = DockStyle.Bottom;
            TabMain.Height = pMain.Height - pBottom.Height;
            // Integer thirds of the form width: at 1087 pixels, PnlWidth is 362, so the three
            // status panels start at 0, 362 and 724.
            int PnlWidth = this.Width / 3;
            Pnl1.Left = 0;
            Pnl2.Left = PnlWidth;
            Pnl3.Left = PnlWidth * 2;

            Pnl1.Width = PnlWidth;
            Pnl2.Width = PnlWidth;
            Pnl3.Width = PnlWidth;
            // The rounded region is rebuilt on every resize so that it matches the new size.
            SetWindowRegion();
        }

        public void Init()
        {
            lbTime.Text = "";
            lbUser.Text = "";
            lbOrg.Text = "";
            // The timer ticks every 1000 ms, so lbTime stays empty until the first tick and then
            // shows a time such as 2000-01-31 13:05:09.
            System.Windows.Forms.Timer tmr = new System.Windows.Forms.Timer() { Interval = 1000 };
            tmr.Tick += (sender, e) => { lbTime.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); };
            tmr.Start();
            lbUser.Text = UserInfo.UserName + "(" + UserInfo.LogUser + ")";
            lbOrg.Text = UserInfo.OrgName;

            LoadMenu();
            // Double-clicking the tab strip removes the selected page.
            TabMain.DoubleClick += (obj, e) =>
            {
                TabMain.TabPages.RemoveAt(TabMain.SelectedIndex);
            };
            // The cap is the primary screen's working area, so a maximized window keeps to the
            // area outside the taskbar.
            this.MaximumSize = new System.Drawing.Size(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
        }

        public void LoadMenu()
        {
            // Both lists and the menu are cleared first, so reloading after an org switch does not
            // duplicate groups.
            lstGroup.Clear();
            lstGroupItemTop.Clear();
            MenuTop.Items.Clear();

            // This item must be added first: GetUserOrg adds its entries to MenuTop.Items[0].
            ToolStripMenuItem ts = new ToolStripMenuItem("切换组织");
            MenuTop.Items.Add(ts);
            GetUserOrg();

            this.SyncLoad(a =>
            {
                // The request sends the current OrgCode, so the menu returned depends on the
                // selected organization.
                string reqJson = JsonHelper.CreateRequest("SYS_GetUserMenu", UserInfo.LogUser, UserInfo.LogPwd, UserInfo.OrgCode, new { Type = "CS" });
                ResultHelper rh = JsonHelper.GetResult(ModuleBase.CrossCall(reqJson));
                if (rh.IsSucc)
                {
                    List<object> lstM = JsonHelper.DeserializeObject<List<object>>(JsonHelper.GetJsonStrVal(rh.JsonStr, "rows", ""));
                    this.SyncBack(b =>
                    {
                        foreach (dynamic s in (IEnumerable<object>)b)
                        {
                            // Groups become top items in order of first appearance. Rows with
                            // groups A, B, A give item A with two entries, then item B with one.
                            int index = lstGroup.IndexOf(Convert.ToString(s.Group));
                            if (index < 0)
                            {
                                ToolStripMenuItem ts1 = new ToolStripMenuItem();
                                ts1.Text = Convert.ToString(s.Group);
                                lstGroup.Add(Convert.ToString(s.Group));
                                lstGroupItemTop.Add(ts1);
                                index = lstGroup.IndexOf(Convert.ToString(s.Group));
                            }

                            // Path, FileName and FormClass from the row locate the assembly and
                            // the class that LoadForm will load.
                            FormInfo fm = new FormInfo(Convert.ToString(s.Path), Convert.ToString(s.FileName), Convert.ToString(s.FormClass));
                            lstGroupItemTop[index].DropDownItems.Add(NewItem(Convert.ToString(s.Name), fm));
                        }
                        // Top items are added only after every row has been grouped, then the
                        // log-out item goes last.
                        foreach (ToolStripMenuItem ts1 in lstGroupItemTop)
                            MenuTop.Items.Add(ts1);

                        ToolStripMenuItem tsLogOut = new ToolStripMenuItem("注销");
                        tsLogOut.Click += (sender, e) =>
                        {
                            // BaseDirectory loses its trailing separator and then its last folder,
                            // so C:\App\Bin\ becomes C:\App\SysRun.exe.
                            string startpath = AppDomain.CurrentDomain.BaseDirectory;
                            startpath = startpath.Substring(0, startpath.Length - 1);
                            startpath = startpath.Substring(0, startpath.LastIndexOf("\\") + 1);
                            startpath += "SysRun.exe";
                            try
                            {
                                System.Diagnostics.Process.Start(startpath);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            // The process exits even when starting SysRun.exe fails; the error is
                            // only shown in a message box.
                            System.Threading.Thread.Sleep(500);
                            Environment.Exit(0);
                        };
                        MenuTop.Items.Add(tsLogOut);
                    }, lstM);
                }
                else
                    MessageBox.Show(rh.ErrMsg);
            });
        }

        private void GetUserOrg()
        {
            this.SyncLoad(a =>
            {
                // No OrgCode is passed here, because this call lists the organizations the user
                // can pick from.
                string reqJson = JsonHelper.CreateRequest("SYS_GetUserOrg", UserInfo.LogUser, UserInfo.LogPwd, "", new { LogUser = UserInfo.LogUser, LogPwd = UserInfo.LogPwd });
                ResultHelper rh = JsonHelper.GetResult(ModuleBase.CrossCall(reqJson));
                if (rh.IsSucc)
                {
                    List<object> lstM = JsonHelper.DeserializeObject<List<object>>(JsonHelper.GetJsonStrVal(rh.JsonStr, "rows", ""));
                    this.SyncBack(b =>
                    {
                        for (int i = 0; i < lstM.Count; i++)
                        {
                            ToolStripMenuItem ts = new ToolStripMenuItem();
                            ts.Text = (String)((dynamic)b)[i].Name;
                            // The Tag holds the code and the name that the click handler below
                            // reads back through dynamic.
                            ts.Tag = new { OrgCode = ((dynamic)b)[i].Code, OrgName = ((dynamic)b)[i].Name };
                            ts.Click += (sender, e) =>
                            {                                
                                dynamic org = ((ToolStripMenuItem)sender).Tag;
                                // Switching organization closes every open tab, then rebuilds the
                                // whole menu, including this list, for the new OrgCode.
                                // The focus leaves the pages first: under Mono, Clear throws when a
                                // page being removed holds it.
                                TabMain.Focus();
                                TabMain.TabPages.Clear();
                                // UserInfo is updated before LoadMenu, because the menu request
                                // sends UserInfo.OrgCode.
                                UserInfo.OrgCode = org.OrgCode;
                                UserInfo.OrgName = org.OrgName;
                                lbOrg.Text = org.OrgName;
                                LoadMenu();
                            };
                            ((ToolStripMenuItem)(MenuTop.Items[0])).DropDownItems.Add(ts);
                        }

                        ToolStripMenuItem ts1 = new ToolStripMenuItem();
                        ts1.Text = "-----------------------";
                        ((ToolStripMenuItem)(MenuTop.Items[0])).DropDownItems.Add(ts1);

                        // This sets the current OrgCode as the default in a blocking call made
                        // inside the click handler.
                        ts1 = new ToolStripMenuItem();
                        ts1.Text = "设置默认当前组织";
                        ts1.Click += (sender, e) =>
                        {
                            ResultHelper srh = JsonHelper.GetResult(ModuleBase.CrossCall(JsonHelper.CreateRequest("SYS_SetDefOrgSalf", UserInfo.LogUser, UserInfo.LogPwd, UserInfo.OrgCode, null)));
                            if (srh.IsSucc)
                            {
                                // The suffix is added only once: a name already ending in (默认) is
                                // left as it is on later clicks.
                                if (!UserInfo.OrgName.EndsWith("(默认)"))
                                    UserInfo.OrgName = UserInfo.OrgName + "(默认)";
                                lbOrg.Text = UserInfo.OrgName;
                                MessageBox.Show("设置成功");
                            }
                            else
                                MessageBox.Show(srh.ErrMsg);
                        };
                        ((ToolStripMenuItem)(MenuTop.Items[0])).DropDownItems.Add(ts1);
                    }, lstM);
                }
                else
                {
                    MessageBox.Show(rh.ErrMsg);
                }
            });
        }

        public ToolStripMenuItem NewItem(string Title, FormInfo info)
        {
            // The type is resolved when the menu is built. A null Tag means loading failed, which
            // the click reports as a missing component.
            Type tp = LoadForm(info);
            ToolStripMenuItem ts = new ToolStripMenuItem();
            ts.Tag = tp;
            ts.Text = Title;
            ts.Click += (sender, e) =>
            {
                // Errors from creating or hosting the form are caught here and shown, so a bad
                // menu entry does not crash the shell.
                try
                {
                    if (ts.Tag != null)
                    {
                        AddTab(Title, (Type)ts.Tag, true);
                    }
                    else
                    {
                        MessageBox.Show("界面组件丢失");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            };
            return ts;
        }

        public Type LoadForm(FormInfo fi)
        {
            Type tp = null;
            try
            {
                // The path is BaseDirectory, then SubPath, then FileName, joined with backslashes.
                Assembly a = Assembly.LoadFile(String.Format(@"{0}\" + fi.SubPath + @"\" + fi.FileName, AppDomain.CurrentDomain.BaseDirectory));
                // Assembly.GetType returns null when the class is not found, and a load error also
                // leaves tp null.
                tp = a.GetType(fi.FullClassName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return tp;
        }

        public void AddTab(string Title, Type tp, bool Select)
        {
            // 新建窗体放入新的标签页，并传入当前用户信息
            Form frm = (Form)Activator.CreateInstance(tp);
            // Only BaseFrm subclasses receive the user info; other forms open without it.
            if (frm is BaseFrm)
                ((BaseFrm)frm).UserInfo = UserInfo;
            // A form must not be top-level before it can be added as a child of the TabPage.
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            TabPage tpg = new TabPage(Title);
            tpg.Controls.Add(frm);
            TabMain.TabPages.Add(tpg);
            frm.Show();
            // With Select false, the new tab opens behind the current one.
            if (Select)
                TabMain.SelectedTab = tpg;
        }

        public void SetWindowRegion()
        {
            // Shapes the window to a rounded rectangle the size of the whole form.
            this.Region = new Region(GetRoundedRectPath(new Rectangle(0, 0, this.Width, this.Height), 20));
        }


        private GraphicsPath GetRoundedRectPath(Rectangle rect, int radius)
        {
            // diameter equals radius, so each corner arc is drawn in a square of side radius:
            // 20x20 for the value 20.
            int diameter = radius;
            Rectangle arcRect = new Rectangle(rect.Location, new Size(diameter, diameter));
            GraphicsPath path = new GraphicsPath();

            // 左上角  
            path.AddArc(arcRect, 180, 90);

            // 右上角  
            arcRect.X = rect.Right - diameter;
            path.AddArc(arcRect, 270, 90);

            // 右下角  
            arcRect.Y = rect.Bottom - diameter;
            path.AddArc(arcRect, 0, 90);

            // 左下角
            arcRect.X = rect.Left;
            path.AddArc(arcRect, 90, 90);

            // CloseFigure joins the last arc back to the first, adding the left edge; AddArc
            // already adds the other straight edges between arcs.
            path.CloseFigure();

            return path;
        }

        private void toolTip1_Popup(object sender, PopupEventArgs e)
        {

        }
    }
}

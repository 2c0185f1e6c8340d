// Stand-in module form, the one the stand-in server's menus name: a BaseFrm that lists the user's organizations.
using System.Collections.Generic;
using System.Windows.Forms;
using Reference.Implement;
using SysBaseFrm;

namespace SysForms
{
    /// <summary>
    /// 我的组织
    /// </summary>
    public class FrmOrg : BaseFrm
    {
        ListBox lstOrg = new ListBox() { Dock = DockStyle.Fill };

        public FrmOrg()
        {
            this.Controls.Add(lstOrg);
            this.Load += (sender, e) =>
            {
                // 后台线程取组织，界面线程回写
                this.SyncLoad(a =>
                {
                    string reqJson = JsonHelper.CreateRequest("SYS_GetUserOrg", UserInfo.LogUser, UserInfo.LogPwd, "", new { UserInfo.LogUser, UserInfo.LogPwd });
                    ResultHelper rh = JsonHelper.GetResult(ModuleBase.CrossCall(reqJson));
                    this.SyncBack(b =>
                    {
                        if (!rh.IsSucc)
                            lstOrg.Items.Add(rh.ErrMsg);
                        else
                            foreach (dynamic s in JsonHelper.DeserializeObject<List<object>>(JsonHelper.GetJsonStrVal(rh.JsonStr, "rows", "")))
                                lstOrg.Items.Add((string)s.Code + " " + (string)s.Name);
                    });
                });
            };
        }
    }
}

using System.Windows.Forms;
using SysBaseFrm;

namespace Tests
{
    /// <summary>
    /// The module form that TestData.json's menus name.
    /// </summary>
    public class TabFrm : BaseFrm
    {
        public TabFrm()
        {
            Controls.Add(new TextBox());
        }
    }
}

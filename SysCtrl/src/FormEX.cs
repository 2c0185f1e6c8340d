using SysBaseFrm;
using System.Windows.Forms;

namespace SysCtrl
{
    /// <summary>
    /// 主窗体基类
    /// </summary>
    public class FormEX : BaseFrm
    {
        /// <summary>
        /// 无边框
        /// </summary>
        public FormEX()
        {
            this.FormBorderStyle = FormBorderStyle.None;
        }
    }
}

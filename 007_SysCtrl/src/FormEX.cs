using SysBaseFrm;

namespace SysCtrl
{
    /// <summary>
    /// 主窗体基类
    /// </summary>
    public class FormEX : BaseFrm
    {
    }
}

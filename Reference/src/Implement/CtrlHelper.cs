using System;
using Reference.Interface;

namespace Reference.Implement
{
    /// <summary>
    /// 类作用:拷贝封装类,支持序列化
    /// </summary>
    [Serializable]
    public class CtrlHelper
    {
        /// <summary>
        /// 是否完成跨域
        /// </summary>
        public bool IsSucc { get; set; }

        /// <summary>
        /// 跨域过程中的错误消息
        /// 或者更加明确的描述
        /// </summary>
        public string JsonStr { get; set; }

        /// <summary>
        /// 域间调用的数据结果
        /// </summary>
        public IModuleHelper ModuleCtrl { get; set; }

        /// <summary>
        /// 静态赋值的构造函数
        /// 简单赋值
        /// </summary>
        public CtrlHelper(bool IsSucc,string JsonStr,
            IModuleHelper ModuleCtrl)
        {
            // For this object to cross a domain, the object in ModuleCtrl must itself be
            // serializable or MarshalByRefObject. JsonStr carries the error or description.
            this.IsSucc = IsSucc;
            this.JsonStr = JsonStr;
            this.ModuleCtrl = ModuleCtrl;
        }
    }
}

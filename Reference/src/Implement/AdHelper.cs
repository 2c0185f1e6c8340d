using System;
using System.Reflection;
using Reference.Interface;

namespace Reference.Implement
{
    /// <summary>
    /// 类作用:appDomain,相应的模型,方便使用,便于缓存
    /// </summary>
    [Serializable]
    public class AdHelper
    {
        /// <summary>
        /// 当前的追加的域
        /// 标记为 不进行序列化
        /// </summary>
        [NonSerialized]
        public AppDomain DoMain;

        /// <summary>
        /// 域的名称
        /// </summary>
        public string DoMainName { get; set; }

        /// <summary>
        /// 当前追加的模型
        /// 标记为 不进行序列化
        /// DoMain.createInstanceAndUnwrap(
        /// ,ao.GetAppClass()) as IModuleBase
        /// 对象
        /// </summary>
        [NonSerialized]
        public IModuleBase Module;

        /// <summary>
        /// 该域的初始化时间
        /// </summary>
        public string RunTime { get; set; }

        /// <summary>
        /// 该域下的模型类型
        /// </summary>
        public string ClsRun { get; set; }

        /// <summary>
        /// 该域的使用模式
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// 域的全参数初始化
        /// </summary>
        public AdHelper(AppDomain DoMain, string DoMainName,
            IModuleBase Module, string ClsRun = "",
            string RunTime = "",string Model="0")
        {
            // DoMain and Module are not serialized, so a copy of this object sent to another
            // domain arrives with both null. Only the string fields go across.
            this.DoMain = DoMain;
            this.DoMainName = DoMainName;
            this.Module = Module;
            // An empty RunTime is replaced by the current local time, e.g. "2024-01-05 09:30:00".
            // A null RunTime is not "" and is stored as null.
            this.RunTime = RunTime == "" ?
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"):RunTime;
            this.ClsRun = ClsRun;
            this.Model = Model;
        }

    }
}

/*
 * Contract for a plugin module. Modules register themselves through an IModuleHelper, are invoked
 * with a RunHelper, and have run hooks plus Load and UnLoad.
 */
using System;
using Reference.Implement;

namespace Reference.Interface
{
    /// <summary>
    /// 实现基本插件模块
    /// </summary>
    public interface IModuleBase
    {
        /// <summary>
        /// 功能入口
        /// </summary>
        string Run(RunHelper rh);

        /// <summary>
        /// 注册功能步骤
        /// </summary>
        string Register(IModuleHelper Ctrl, AssemblyHelper Asm);

        string RunBefore(RunHelper rh);
        /// <summary>
        /// RunAfter receives the string result of a run together with the same RunHelper.
        /// </summary>
        string RunAfter(String RunResult, RunHelper rh);

        void Load();
        void UnLoad();
    }
}

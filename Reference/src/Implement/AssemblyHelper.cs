using System;
using Reference.Interface;

namespace Reference.Implement
{
    /// <summary>
    /// 类作用:拷贝封装类,支持序列化
    /// </summary>
    [Serializable]
    public class AssemblyHelper
    {
        /// <summary>
        /// 白话 FileName 属性
        /// </summary>
        private string _FileName;

        /// <summary>
        /// 文件名属性
        /// </summary>
        public string FileName
        {
            // A null set here is stored as null but read back as "". Keys built from unset parts
            // therefore have empty segments.
            get { return _FileName ?? ""; }
            set { _FileName = value; }
        }

        /// <summary>
        /// 白话 Space 属性
        /// </summary>
        private string _Space;

        /// <summary>
        /// 文件名空间属性
        /// </summary>
        public string Space
        {
            get { return _Space ?? ""; }
            set { _Space = value; }
        }

        /// <summary>
        /// 白话 Class 属性
        /// </summary>
        private string _Class;

        /// <summary>
        /// 类名属性
        /// </summary>
        public string Class
        {
            get { return _Class ?? ""; }
            set { _Class = value; }
        }

        /// <summary>
        /// 白话 Path 属性
        /// </summary>
        private string _Path;

        /// <summary>
        /// 文件路径属性
        /// </summary>
        public string Path
        {
            get { return _Path ?? ""; }
            set { _Path = value; }
        }

        #region GetOption
        /// <summary>
        /// 获取 全路径
        /// 从 应用程序的加载基目录
        /// </summary>
        public string GetFullFilePath()
        {
            // Path is appended to the base directory with no separator, and FileName after a
            // backslash.
            string FilePath = AppDomain.CurrentDomain.BaseDirectory + 
                Path + "\\" + FileName;
            return FilePath;
        }

        /// <summary>
        /// 获取 不带应用程序的加载基目录的路径
        /// </summary>
        public string GetFilePath()
        {
            string FilePath = Path + "\\" + FileName;
            return FilePath;
        }

        /// <summary>
        /// 获取 应用设计入口
        /// 简单来说就是用类空间接上类名
        /// </summary>
        public string GetAppClass()
        {
            string AppClass = Space + "." + Class;
            return AppClass;
        }

        /// <summary>
        /// 获取 程序集字典的键
        /// </summary>
        public string GetDllKey()
        {
            string path = GetFilePath();
            string space = GetAppClass();
            // The key has the form "Path\FileName;Space.Class", e.g.
            // "Modules\A.dll;Demo.Core.Svc". The key constructor splits this form back apart.
            string key = path + ";" + space;
            return key;
        }
        #endregion


        #region Construct
        /// <summary>
        /// 赋值的构造函数,发送请求时极为方便
        /// </summary>
        public AssemblyHelper(string Path, string FileName,
            string Space, string Class)
        {
            this.Path = Path;
            this.FileName = FileName;
            this.Space = Space;
            this.Class = Class;
        }

        /// <summary>
        /// 赋值的构造函数,可以从键拷贝回去值
        /// </summary>
        public AssemblyHelper(string key)
        {
            // The last '\' splits Path from FileName, the first ';' ends FileName, and the last
            // '.' splits Space from Class. "Modules\A.dll;Demo.Core.Svc" gives "Modules", "A.dll",
            // "Demo.Core", "Svc". A key with no '\' before the ';', or no '.' after it, makes
            // Substring throw.
            int LastLoc = key.LastIndexOf('\\');
            int AppLoc = key.IndexOf(';');
            int ClassLoc = key.LastIndexOf('.');

            this.Path = key.Substring(0, LastLoc);
            this.FileName = key.Substring(LastLoc + 1, AppLoc - LastLoc - 1);
            this.Space = key.Substring(AppLoc + 1, ClassLoc - AppLoc - 1);
            this.Class = key.Substring(ClassLoc + 1);
        }

        /// <summary>
        /// 默认空构造
        /// </summary>
        public AssemblyHelper() { }
        #endregion

    }
}

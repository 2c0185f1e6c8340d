/*
 * Two plain data holders: FormInfo describes a window by sub-path, file name and full class name,
 * and LogInfo carries a login's identity, credentials, user and organization details, each copying
 * constructor arguments into public mutable fields.
 */
using System.Windows;

namespace SysModel
{
    public class FormInfo
    {
        public string SubPath;//子路径
        public string FileName;//窗口名称
        public string FullClassName;//窗口全路径
        /// <summary>
        /// Values are stored as given, with no null or empty checks.
        /// </summary>
        public FormInfo(string SubPath, string FileName, string FullClassName) {
            this.SubPath = SubPath;
            this.FileName = FileName;
            this.FullClassName = FullClassName;
        }
    
    }

    public class LogInfo
    {
        public string Id;//身份证号
        public string LogUser;
        public string LogPwd;
        public string UserName;
        public string OrgCode;
        public string OrgName;

        /// <summary>
        /// All six parameters are strings, so callers passing them out of order still compile and
        /// silently fill the wrong fields.
        /// </summary>
        public LogInfo(string Id, string LogUser, string LogPwd, string UserName, string OrgCode, string OrgName) {
            this.Id = Id;
            this.LogUser = LogUser;
            this.LogPwd = LogPwd;
            this.UserName = UserName;
            this.OrgCode = OrgCode;
            this.OrgName = OrgName;
        }
    }
}

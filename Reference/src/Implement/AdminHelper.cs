using System;
using Reference.Interface;

namespace Reference.Implement
{
    /// <summary>
    /// 类作用:拷贝封装类,支持序列化
    /// </summary>
    [Serializable]
    public class AdminHelper
    {
        /// <summary>
        /// 私有的 用户名字段
        /// 可以使用 Trim 进行裁剪
        /// </summary>
        private string _AdminUser;

        /// <summary>
        /// 公有的 用户名属性
        /// </summary>
        public string AdminUser
        {
            // The getter returns "" when nothing was set. The setter calls Trim on the value, so
            // assigning null throws.
            get { return _AdminUser ?? ""; }
            set {
                _AdminUser = value.Trim(); }
        }
        
        /// <summary>
        /// 私有的 密码
        /// </summary>
        private string _AdminPwd;

        /// <summary>
        /// 公有的 密码属性
        /// </summary>
        public string AdminPwd
        {
            get { return _AdminPwd ?? ""; }
            set { _AdminPwd = value.Trim(); }
        }
   
        /// <summary>
        /// 默认构造
        /// </summary>
        public AdminHelper() { }

        /// <summary>
        /// User Pwd 的构造器,方便简洁
        /// </summary>
        /// <param name="AdminUser"></param>
        /// <param name="AdminPwd"></param>
        public AdminHelper(string AdminUser, string AdminPwd)
        {
            // This goes through the properties, so " admin " is stored as "admin". The Base
            // classes compare these trimmed values with the request's LogUser and LogPwd.
            this.AdminUser = AdminUser;
            this.AdminPwd = AdminPwd;
        }
    }
}

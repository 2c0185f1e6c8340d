/*
 * Carries one request's fields: interface id, user, password, organisation code and extra JSON.
 * Every setter trims its value and every getter turns null into an empty string, so callers
 * compare against "" without null checks. For example, " A1 " reads back as "A1" and null reads
 * back as "". It is marked Serializable, so it can be copied across remoting boundaries.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Sockets;//网络协议 
using System.Text;//编码
using System.Threading;//线程
using System.IO;//文件流
using System.Data;//DataTable using System.Security.Cryptography; //加密 using System.Reflection; //动态加载
using System.Diagnostics;//启动程序

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web;//HttpUtility

namespace Reference.Implement {
	/// <summary>
	/// 请求的json格式
	/// </summary>
	[Serializable]
	public class RequestHelper {
		private string _InterfaceId;
		private string _LogUser;
		private string _LogPwd;
		private string _OrgCode;
		private string _JsonStr;


		/// <summary>
		/// 接口名
		/// </summary>
		public string InterfaceId
		{
			get
			{
				return _InterfaceId??"";
			}
			set{ 
				// The trim lets an id with surrounding spaces still match the ids that
				// ModuleBase.IsCallThis and TestCall compare against.
				_InterfaceId= value?.Trim();
			}
		}

		/// <summary>
		/// 请求时的用户id
		/// </summary>
		public string LogUser
		{
			get
			{
				return _LogUser ?? "";
			}
			set{ 
				_LogUser= value?.Trim();
			}
		}

		/// <summary>
		/// 请求时用户的密码
		/// </summary>
		public string LogPwd
		{
			get
			{
				return _LogPwd??"";
			}
			set{ 
				_LogPwd= value?.Trim();
			}
		}
		/// <summary>
		/// 机构号
		/// </summary>
		public string OrgCode
		{
			get
			{
				return _OrgCode ?? "";
			}
			set{ 
				_OrgCode= value?.Trim();
			}
		}

		/// <summary>
		/// 请求其他数据
		/// </summary>
		public string JsonStr
		{
			get
			{
				return _JsonStr??"";
			}
			set{ 
				_JsonStr= value?.Trim();
			}
		}
		/// <summary>
		/// 默认 构造函数
		/// </summary>
		public RequestHelper() { 
		
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="InterfaceId">接口名</param>
		/// <param name="LogUser">用户id</param>
		/// <param name="LogPwd">用户密码</param>
		/// <param name="OrgCode">机构号</param>
		/// <param name="JsonStr">请求其他数据</param>
		public RequestHelper(string InterfaceId,string LogUser,string LogPwd,string OrgCode,string JsonStr) {
			// Assigns through the properties, so constructor arguments are trimmed the same way.
			this.InterfaceId = InterfaceId;
			this.LogUser = LogUser;
			this.LogPwd = LogPwd;
			this.OrgCode = OrgCode;
			this.JsonStr = JsonStr;
		}
	}
}

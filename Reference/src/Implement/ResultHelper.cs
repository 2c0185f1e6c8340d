/*
 * Serializable envelope that holds a success flag, an error message, a notice message and a JSON
 * payload. Unlike RequestHelper, its setters store values untrimmed, and only the getters map null
 * to an empty string. ToString serializes the whole object through JsonHelper, so an instance can
 * be returned wherever a JSON result string is expected.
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
	[Serializable]
	public class ResultHelper {
		private bool _IsSucc;
		private string _ErrMsg;
		private string _AlterMsg;
		private string _JsonStr;


		/// <summary>
		/// 是否成功
		/// </summary>
		public bool IsSucc
		{
			get
			{
				return _IsSucc;
			}
			set
			{
				_IsSucc = value;
			}
		}
		/// <summary>
		/// 错误信息
		/// </summary>
		public string ErrMsg
		{
			get
			{
				return _ErrMsg??"";
			}
			set{
				_ErrMsg = value;
			}
		}
		/// <summary>
		/// 消息
		/// </summary>
		public string AlterMsg
		{
			get
			{
				return _AlterMsg??"";
			}
			set{
				_AlterMsg = value;
			}
		}
		/// <summary>
		/// Json字符串
		/// </summary>
		public string JsonStr
		{
			get{
				return _JsonStr??"";
			}
			set{
				_JsonStr= value;
			}
		}
		/// <summary>
		/// 默认 构造函数
		/// </summary>
		public ResultHelper() { 
		
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="IsSucc">成功与否</param>
		/// <param name="ErrMsg">错误信息</param>
		/// <param name="AlterMsg">消息</param>
		/// <param name="JsonStr">Json字符串</param>
		public ResultHelper(bool IsSucc,string ErrMsg,string AlterMsg,string JsonStr) {
			this.IsSucc = IsSucc;
			this.ErrMsg = ErrMsg;
			this.AlterMsg = AlterMsg;
			this.JsonStr = JsonStr;
		}
		/// <summary>
		/// 重写函数
		/// </summary>
		/// <returns>json字符串</returns>
		public override string ToString()
		{
			// ModuleBase.Run returns a method's result through ToString, so a module method
			// returning a ResultHelper produces this JSON.
			return JsonHelper.Serialize(this);
		}
	}
}

/*
 * Holds a success flag, a main ResultInfo value and three dynamic extra slots, all set through
 * optional constructor arguments that default to success with nulls. The typed getters cast the
 * stored dynamic value to T at runtime and return default(T) when the cast fails, so a mismatched
 * type yields null or zero instead of an exception.
 */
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

using Reference.Common;

namespace Reference.Implement
{
	/// <summary>
	/// 结果类
	/// </summary>
	public class Result
	{
		/// <summary>
		/// 接口返回值 是否正常
		/// </summary>
		public bool IsSucc { get; set; }
		/// <summary>
		/// 返回结果1
		/// </summary>
		public dynamic ExtInfo1 { get; set; }
		/// <summary>
		/// 返回结果2
		/// </summary>
		public dynamic ExtInfo2 { get; set; }
		/// <summary>
		/// 返回结果3
		/// </summary>
		public dynamic ExtInfo3 { get; set; }
		/// <summary>
		/// 接口返回值 信息字符串
		/// </summary>
		public dynamic ResultInfo { get; set; }

		/// <summary>
		/// 初始化结果类
		/// <para>
		/// .写入 IsSucc=true 表示有正常返回
		/// </para>
		/// <para>
		/// .ExtInfo1:string 随便写入
		/// </para>
		/// <para>
		/// .ResultInfo 写入  result			
		/// </para>
		/// </summary>
		/// <param name="IsSucc">是否成功</param>
		/// <param name="ResultInfo">返回结果信息</param>
		/// <param name="ExtInfo1">返回结果1字符串</param>
		/// <param name="ExtInfo2">返回结果2字符串</param>
		/// <param name="ExtInfo3">返回结果3字符串</param>
		public Result(bool IsSucc = true, dynamic ResultInfo = null, dynamic ExtInfo1 = null, dynamic ExtInfo2 = null, dynamic ExtInfo3 = null)
		{
			this.IsSucc = IsSucc;
			this.ResultInfo = ResultInfo;
			this.ExtInfo1 = ExtInfo1;
			this.ExtInfo2 = ExtInfo2;
			this.ExtInfo3 = ExtInfo3;
		}

		/// <summary>
		/// 获得结果类的信息字符串
		/// </summary>
		/// <typeparam name="T">指定结果字符串的类型</typeparam>
		/// <returns></returns>
		public T GetResultInfo<T>()
		{
			try
			{
				// For example, ResultInfo holding "ok" with T as string gives "ok"; with T as int
				// the runtime cast throws and 0 is returned. A null value with T as int also gives
				// 0.
				return (T)ResultInfo;
			}
			catch
			{
				return default(T);
			}
		}
		/// <summary>
		/// Follows the same cast-or-default rule as GetResultInfo, applied to ExtInfo1.
		/// </summary>
		public T GetExtInfo1<T>()
		{
			try
			{
				return (T)ExtInfo1;
			}
			catch
			{
				return default(T);
			}
		}
		/// <summary>
		/// Follows the same cast-or-default rule, applied to ExtInfo2.
		/// </summary>
		public T GetExtInfo2<T>()
		{
			try
			{
				return (T)ExtInfo2;
			}
			catch
			{
				return default(T);
			}
		}
		/// <summary>
		/// Follows the same cast-or-default rule, applied to ExtInfo3.
		/// </summary>
		public T GetExtInfo3<T>()
		{
			try
			{
				return (T)ExtInfo3;
			}
			catch
			{
				return default(T);
			}
		}
	}
}

using System;

namespace Reference.AttributeBase
{
	/// <summary>
	/// 对外开放的接口
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Class, AllowMultiple = false)]
	public class AttributeLoad : Attribute
	{
		public string InterfaceId { get; set; }
		public string RunDesc { get; set; }
		public Common.EnAttr eAttr { get; set; }
		public Common.EnLog eLog { get; set; }
		/// <summary>
		/// 对外开放的接口
		/// <para>
		/// 一般用来提供外部应用调用的接口
		/// </para>
		/// <para>
		/// 参数传入）
		/// 一般是 string JsonStr，使用 JsonHelper 类的方法解析接口参数
		/// </para>
		/// <para>
		/// 参数传出）
		/// 一般是 Result 类，带返回值的可以使用 Result.IsSucc 判断函数运行是否成功
		/// 使用 Result.GetResultInfo&lt;T&gt;(); 方法可以获取类型正确的返回参数
		/// </para>
		/// </summary>
		/// <param name="InterfaceId">接口名</param>
		/// <param name="RunDesc">功能描述，主要是这个方法是做什么用的</param>
		/// <param name="eAttr">存取级别</param>
		/// <param name="eLog">记录的级别</param>
		public AttributeLoad(string InterfaceId, string RunDesc, Common.EnAttr eAttr = Common.EnAttr.Normal,Common.EnLog eLog = Common.EnLog.Normal)
		{
			this.InterfaceId = InterfaceId;
			this.RunDesc = RunDesc;
			this.eAttr = eAttr;
			this.eLog = eLog;
		}
	}
	/// <summary>
	/// 日志记录级别标记
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class AttributeLog : Attribute
	{
		public Common.EnLog eLog { get; set; }
		/// <summary>
		/// 日志记录级别标记
		/// </summary>
		/// <param name="eLog">记录的级别</param>
		public AttributeLog(Common.EnLog eLog = Common.EnLog.Normal)
		{
			this.eLog = eLog;
		}
	}
}

/*
 * Serializable settings holder for the networking roles. It groups the server action, host and
 * port; the point action, name and url together with the center host and port; a database action
 * and url; and an execute action and name. Each Set method assigns one group of public fields and
 * does nothing else, so no value is validated or used here.
 */
using System;

namespace Reference.Implement
{
	[Serializable]
	public class TcpNetHelper
	{
		/// <summary>
		/// 设置服务器动作
		/// </summary>
		public String ServerAction;
		/// <summary>
		/// 设置主机ip
		/// </summary>
		public String ServerHost;
		/// <summary>
		/// 设置服务器端口号
		/// </summary>
		public int ServerPort;

		/// <summary>
		/// 设置负载机请求IP动作
		/// </summary>
		public String PointAction;
		/// <summary>
		/// 设置负载机请求IP的名称ip配置文件
		/// </summary>
		public String PointName;
		/// <summary>
		/// 设置负载机的url
		/// </summary>
		public String PointUrl;
		/// <summary>
		/// 设置负载机中心ip的名称ip
		/// </summary>
		public String CenterHost;
		/// <summary>
		/// Set together with CenterHost by SetClient.
		/// </summary>
		public int CenterPort;

		/// <summary>
		/// 设置注册database动作
		/// </summary>
		public String DBAction;
		/// <summary>
		/// 设置注册database的url
		/// </summary>
		public String DBUrl;
		/// <summary>
		/// 设置注册的执行函数
		/// </summary>
		public String ExecAction;
		/// <summary>
		/// 执行函数的名称
		/// </summary>
		public String ExecName;
		/// <summary>
		/// 设置服务器信息
		/// </summary>
		/// <param name="ServerAction"></param>
		/// <param name="ServerHost"></param>
		/// <param name="ServerPort"></param>
		public void SetServer(String ServerAction,String ServerHost, int ServerPort)
		{
			// Overwrites all three server fields at once, with no parsing or range check, so any
			// port value is stored exactly as given.
			this.ServerAction = ServerAction;
			this.ServerHost = ServerHost;
			this.ServerPort = ServerPort;
		}
		/// <summary>
		/// 设置客户端的信息
		/// </summary>
		/// <param name="PointAction"></param>
		/// <param name="PointName"></param>
		/// <param name="PointUrl"></param>
		/// <param name="CenterHost"></param>
		/// <param name="CenterPort"></param>
		public void SetClient(String PointAction, String PointName, String PointUrl, String CenterHost, int CenterPort)
		{
			// Replaces the whole point group in one call, so passing null for any argument clears
			// that field.
			this.PointAction = PointAction;
			this.PointName = PointName;
			this.PointUrl = PointUrl;
			this.CenterHost = CenterHost;
			this.CenterPort = CenterPort;
		}

		/// <summary>
		/// 设置服务器注册信息
		/// </summary>
		/// <param name="DBAction"></param>
		/// <param name="DBUrl"></param>
		public void SetDB(String DBAction, String DBUrl)
		{
			// Stores the database action and url together, leaving every other field untouched.
			this.DBAction = DBAction;
			this.DBUrl = DBUrl;
		}
		/// <summary>
		/// 设置服务器执行信息
		/// </summary>
		/// <param name="ExecAction"></param>
		/// <param name="ExecName"></param>
		public void SetExecute(String ExecAction, String ExecName)
		{
			this.ExecAction = ExecAction;
			this.ExecName = ExecName;
		}
	}
}

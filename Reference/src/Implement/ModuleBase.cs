/*
 * Base class for loadable modules that expose public methods as interface ids through
 * AttributeLoad attributes and run them by reflection. Register must be called first: it stores
 * the controller in the static Ctrl field shared by every module in the app domain, keeps the
 * assembly info, and serializes a map from interface id to RunHelper metadata. Run sends a
 * RunHelper to the named method, and RunBefore and RunAfter are virtual hooks with default
 * behaviour. CrossCall routes a request either back through the controller or, when a target url
 * is set, as a form-encoded HTTP POST. IsCallThis and TestCall repeat the attribute scan to match
 * an incoming interface id.
 */
using System;
using System.Web;//HttpUtility
using System.IO;//文件流
using System.Net;//WebRequest
using System.Data;//DataTable
using System.Linq;
using System.Text;
using System.Diagnostics;//启动进程
using System.Reflection;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Reference.Interface;
using Reference.Common;
namespace Reference.Implement
{
	/// <summary>
	/// Deriving from MarshalByRefObject means a caller in another app domain holds a proxy, and
	/// calls run in the module's own domain; the statics Ctrl, FastUrl and beFast are shared by
	/// every instance in that domain.
	/// </summary>
	public class ModuleBase : MarshalByRefObject, IModuleBase
	{
		/// <summary>
		/// 控制器接口
		/// </summary>
		public static IModuleHelper Ctrl;
		/// <summary>
		/// 程序集接口
		/// </summary>
		public AssemblyHelper Asm;
		/// <summary>
		/// 远程转发地址
		/// </summary>
		public static string FastUrl;
		/// <summary>
		/// 是否转发到远程地址
		/// </summary>
		public static bool beFast;

		#region 中介方法
		/// <summary>
		/// 中介方法
		/// </summary>
		/// <param name="rh">RunHelper</param>
		/// <returns>返回 JsonStr 字符串</returns>
		public string Run(RunHelper rh)//中介
		{
			object resRun = null;
			Type tp = this.GetType();
			// The (string, CrossHelper) overload is looked up first, and the (string) overload is
			// tried only when it is missing, so a method name that has both overloads always
			// receives CrossDic.
			MethodInfo mi = tp.GetMethod(rh.MethodName, new Type[] { typeof(string), typeof(CrossHelper) });
			if (mi != null)
			{
				try
				{
					// Any exception, including one thrown inside the invoked method, becomes a
					// failed result string here instead of reaching the caller.
					resRun = mi.Invoke(this, new object[] { rh.JsonStr, rh.CrossDic });
				}
				catch (Exception ex)
				{
					return JsonHelper.CreateResult(null, false, "模块方法" + mi.Name + "调用错误" + ex.Message, "");
				}
			}
			else
			{
				mi = tp.GetMethod(rh.MethodName, new Type[] { typeof(string) });
				if (mi != null)
				{
					try
					{
						resRun = mi.Invoke(this, new object[] { rh.JsonStr });
					}
					catch (Exception ex)
					{
						return JsonHelper.CreateResult(null, false, "模块方法" + mi.Name + "调用错误" + ex.Message, "");
					}
				}
			}
			// Both cases reach here with null: neither overload exists, or the method ran and
			// returned null. Both give the same failure, so MethodName "Foo" with no match yields
			// a failure that names Foo.
			if (resRun == null)//没有该方法或方法返回 null
				return JsonHelper.CreateResult(null, false, "模块方法" + rh.MethodName + "调用错误", "");
			// The result is returned through ToString, so a method that returns a string passes it
			// on unchanged and a ResultHelper becomes its JSON serialization.
			return resRun.ToString();
		}
		#endregion
		/// <summary>
		/// 重写基类，使远程对象的租约永不过期
		/// </summary>
		/// <returns>null</returns>
		public override object InitializeLifetimeService()
		{
			// A null lease tells the remoting lifetime service never to expire this object, so
			// proxies to the module stay valid for its whole life.
			return null;
		}

		//===================================================================
		//模块新加入接口系统的时候使用注册方法，来映射整个模块的属性
		//===================================================================
		/// <summary>
		/// 卸载模块
		/// <para>
		/// 子类可以重写，做模块卸载的时候的处理，该处理优先于基类方法
		/// </para>
		/// </summary>
		public virtual void UnLoad()
		{

		}

		#region Register 加入模块管理器时方法
		/// <summary>
		/// 加入时注册(不对外开放)
		/// </summary>
		/// <param name="Ctrl">模块控制器接口</param>
		/// <param name="Asm">程序集信息</param>
		/// <returns>注册成功或者失败的字符串</returns>
		public String Register(IModuleHelper Ctrl, AssemblyHelper Asm)
		{
			// Stays empty when the class itself carries no AttributeLoad attribute.
			string ModuleDescription = "";
			Dictionary<string, RunHelper> dicRun = new Dictionary<string, RunHelper>();
			// Overwrites the shared static controller, so every later Register replaces it for all
			// module instances.
			ModuleBase.Ctrl = Ctrl;
			this.Asm = Asm;

			Type tp = this.GetType();
			Attribute atGld = tp.GetCustomAttribute(typeof(AttributeBase.AttributeLoad));
			if (atGld != null)
			{
				ModuleDescription = ((AttributeBase.AttributeLoad)atGld).RunDesc;
			}

			// GetMethods returns public instance and static methods, including inherited ones;
			// only those with AttributeLoad and an accepted signature become entries.
			MethodInfo[] mis = tp.GetMethods();
			for (int i = 0; i < mis.Length; i++)
			{
				List<Attribute> atGlds = mis[i].GetCustomAttributes().ToList();//元数据，每个方法，所有特性
				ParameterInfo[] pars = mis[i].GetParameters();

				RunHelper rh = new RunHelper();//运行元数据
				bool beAdd = false;
				for (int j = 0; j < atGlds.Count(); j++)
				{
					if (atGlds[j] is AttributeBase.AttributeLoad)
					{
						AttributeBase.AttributeLoad ald = (AttributeBase.AttributeLoad)atGlds[j];

						// Only (string) or (string, CrossHelper) signatures are accepted, matching
						// the two overloads Run can invoke; other attributed methods are skipped.
						bool statePar_1 = pars.Length == 1 && pars[0].ParameterType == typeof(string);
						bool statePar_2 = (pars.Length == 2 && pars[0].ParameterType == typeof(string) && pars[1].ParameterType == typeof(CrossHelper));
						if (statePar_1 || statePar_2)
						{
							string IsFix = "";
							// IsFix is set only for BasePower subclasses. Normal gives "1",
							// NotCheckPower "2", NotCheckOrg "3" and NotCheckLog "4". Any other
							// module or eAttr value leaves it empty, which RunBefore treats as
							// internal when CrossDic is null.
							if (this is BasePower)
							{
								switch (ald.eAttr)
								{
									case EnAttr.Normal://普通接口
										IsFix = "1";
										break;
									case EnAttr.NotCheckPower://不进行权限检查
										IsFix = "2";
										break;
									case EnAttr.NotCheckOrg://不进行组织检查
										IsFix = "3";										
										break;
									case EnAttr.NotCheckLog://不记录日志
										IsFix = "4";
										break;
								}
							}

							rh.InterfaceId = ald.InterfaceId;
							rh.RunDesc = ald.RunDesc;
							rh.eAttr = ald.eAttr;
							rh.IsFix = IsFix;
							rh.MethodName = mis[i].Name;
							beAdd = true;
						}
					}

					// AttributeLog can appear on a method by itself; it sets beAdd but leaves
					// InterfaceId empty, so the check below drops that entry.
					if (atGlds[j] is AttributeBase.AttributeLog)
					{
						AttributeBase.AttributeLog ald = (AttributeBase.AttributeLog)atGlds[j];
						rh.eLog = ald.eLog;
						beAdd = true;
					}
				}
				if (beAdd && rh.InterfaceId != "" && !dicRun.ContainsKey(rh.InterfaceId))//只有 AttributeLog 的方法没有接口号；重复的接口号取第一个，同 TestCall
					dicRun.Add(rh.InterfaceId, rh);
			}

			// Serialized as ClsRun holding the class description and DicRun mapping each interface
			// id to its RunHelper; this string is what Register returns.
			dynamic dc = new
			{
				ClsRun = ModuleDescription,
				DicRun = dicRun,
			};
			//--------------

			//--------------
			return JsonHelper.Serialize(dc);
		}
		#endregion

		#region CrossCall	跨模块调用
		/// <summary>
		/// 跨模块调用(不对外开放)
		/// </summary>
		/// <param name="JsonStr">json数据字符串</param>
		/// <param name="CrossDic">跨模块传递的数据</param>
		/// <returns>返回 JsonStr 字符串</returns>
		public static string CrossCall(string JsonStr, CrossHelper CrossDic = null)
		{

			string InterfaceUrl = "";
			// Without a CrossDic the call is marked local by a new CrossHelper with Source set to
			// Local. A supplied CrossDic loses its InterfaceUrl so the url is not forwarded with
			// the data.
			if (CrossDic == null)
			{
				CrossDic = new CrossHelper();
				CrossDic.SetValue("Source", "Local");
			}
			else
			{
				InterfaceUrl = CrossDic.GetValue("InterfaceUrl", "");
				CrossDic.ClearValue("InterfaceUrl");
			}

			// Dispatch stays local only when forwarding is off and no explicit url was given, and
			// an explicit InterfaceUrl wins over FastUrl even when beFast is false.
			if (!beFast && InterfaceUrl == "")
			{
				string InterfaceId = JsonHelper.GetRequest(JsonStr).InterfaceId;
				// Requires Register to have set Ctrl; the interface id is read from the request
				// JSON and the controller routes it together with CrossDic.
				return GetCtrl().Run(InterfaceId, JsonStr, CrossDic);
			}
			else
			{
				string PostUrl = InterfaceUrl != "" ? InterfaceUrl : FastUrl;
				//--------------get-------------------
				var request = HttpWebRequest.Create(PostUrl);
				request.ContentType = "application/x-www-form-urlencoded";
				request.Method = "POST";

				// The body is the form field JsonStr; URL-encoding keeps characters such as & and
				// = inside the JSON from splitting the field.
				JsonStr = HttpUtility.UrlEncode(JsonStr, Encoding.UTF8);//必须
				byte[] bs = Encoding.UTF8.GetBytes("JsonStr=" + JsonStr);

				string retString = "";
				try
				{
					var reqStream = request.GetRequestStream();
					reqStream.Write(bs, 0, bs.Length);

					WebResponse resp = request.GetResponse();
					reqStream = resp.GetResponseStream();
					StreamReader Srsn = new StreamReader(reqStream, Encoding.UTF8);

					retString = Srsn.ReadToEnd();
					reqStream.Close();
					Srsn.Close();
				}
				catch (Exception exc)
				{
					// Any network or HTTP failure, including a non-success status on which
					// GetResponse throws, becomes a failed result whose message has passed through
					// ReplaceTRN.
					retString = JsonHelper.CreateResult(null, false, "远程调用失败:" + JsonHelper.ReplaceTRN(exc.Message), "");
				}
				//--------------end-------------------
				return retString;
			}
		}
		#endregion
		/// <summary>
		/// 获得模块控制器
		/// </summary>
		/// <returns>返回 IModuleHelper 类型</returns>
		public static IModuleHelper GetCtrl()//获得管理器接口
		{
			return Ctrl;
		}

		/// <summary>
		/// 运行前的处理
		/// </summary>
		/// <param name="rh">RunHelper</param>
		/// <returns>可以返回两种内容，1：null 或者 “”，这样会通过处理；2：返回一个 JsonStr 字符串，可以直接作为模块的主方法的返回值</returns>
		public virtual string RunBefore(RunHelper rh)		//子类重写该方法，表示运行前干的事情，rh:RunHelper,返回 null为认可的信息，可以执行jh方法。rh可以自定义返回,不能不识别接口。
		{
			// A call is rejected only when it has no CrossDic, its method got no IsFix value, and
			// the controller's GetTest is not "1". Every other call gets a success result.
			if (rh.CrossDic == null && rh.IsFix == "" && GetCtrl().GetTest() != "1")
				return JsonHelper.CreateResult(null, false, "不允许调用内部方法", "");
			//RunBefore 运行前的处理,返回 null或者"" 将可以继续执行 Run 操作,返回不是空值的时候不在继续往下执行.
			//子类重写该方法必须在执行完成所有判定操作后,在最后一步不通过的情况下执行base.RunBefore(rh);
			//否则该方法将不起作用.
			return JsonHelper.CreateResult(null,true,"","");
		}
		/// <summary>
		/// 运行后的处理
		/// </summary>
		/// <param name="RunResult">运行后返回的字符串</param>
		/// <param name="rh">运行时候使用的 RunHelper</param>
		/// <returns>将运行后返回的字符串进行处理</returns>
		public virtual string RunAfter(string RunResult, RunHelper rh)		//RunAfter 运行后的处理,1.修改Run操作后的返回结果.
		{
			// By default the result passes through unchanged.
			return RunResult;								//2.日志记录(如果需要的话).
		}

		/// <summary>
		/// 检查当前模块方法名和其接口名的关系，并检查改运行请求是否可以在本模块中运行
		/// </summary>
		/// <param name="JsonStr"> JsonStr 请求运行的数据</param>
		/// <returns>当前请求是否可以被本模块运行</returns>
		public bool IsCallThis(string JsonStr)
		{
			List<string> MainName = new List<string>();
			List<string> InterfaceId = new List<string>();

			Type tp = this.GetType();
			MethodInfo[] mis = tp.GetMethods();
			for (int i = 0; i < mis.Length; i++)
			{
				List<Attribute> atGlds = mis[i].GetCustomAttributes().ToList();
				ParameterInfo[] pars = mis[i].GetParameters();
				for (int j = 0; j < atGlds.Count(); j++)
				{
					if (atGlds[j] is AttributeBase.AttributeLoad)
					{
						bool statePar_1 = pars.Length == 1 && pars[0].ParameterType == typeof(string);
						bool statePar_2 = (pars.Length == 2 && pars[0].ParameterType == typeof(string) && pars[1].ParameterType == typeof(CrossHelper));
						if (statePar_1 || statePar_2)
						{
							InterfaceId.Add(((AttributeBase.AttributeLoad)atGlds[j]).InterfaceId);
							MainName.Add(mis[i].Name);
						}
					}
				}
			}
			//-------------------
			RequestHelper rh = JsonHelper.GetRequest(JsonStr);
			// Matches on the trimmed InterfaceId taken from the request, so an empty id matches
			// only if some attributed method declares an empty id.
			int n = InterfaceId.IndexOf(rh.InterfaceId);
			if (n > -1){ 
				return true;
			}
			return false;
		}

		/// <summary>
		/// 测试接口
		/// </summary>
		/// <param name="JsonStr">请求的单次测试接口</param>
		/// <returns>请求接口的返回结果</returns>
		public string TestCall(string JsonStr)
		{
			List<string> MainName = new List<string>();
			List<string> InterfaceId = new List<string>();

			Type tp = this.GetType();
			MethodInfo[] mis = tp.GetMethods();
			for (int i = 0; i < mis.Length; i++)
			{
				List<Attribute> atGlds = mis[i].GetCustomAttributes().ToList();
				ParameterInfo[] pars = mis[i].GetParameters();
				for (int j = 0; j < atGlds.Count(); j++)
				{
					if (atGlds[j] is AttributeBase.AttributeLoad)
					{
						bool statePar_1 = pars.Length == 1 && pars[0].ParameterType == typeof(string);
						bool statePar_2 = (pars.Length == 2 && pars[0].ParameterType == typeof(string) && pars[1].ParameterType == typeof(CrossHelper));
						if (statePar_1 || statePar_2)
						{
							InterfaceId.Add(((AttributeBase.AttributeLoad)atGlds[j]).InterfaceId);
							MainName.Add(mis[i].Name);
						}
					}
				}
			}
			//-------------------
			RequestHelper rh = JsonHelper.GetRequest(JsonStr);
			// IndexOf returns the first match, so when two methods share an id the first in
			// GetMethods order wins, the same choice Register makes.
			int n = InterfaceId.IndexOf(rh.InterfaceId);
			if (n > -1)
			{
				RunHelper rn = new RunHelper();
				rn.MethodName = MainName[n];
				rn.JsonStr = JsonStr;
				// Run still prefers a (string, CrossHelper) overload when one exists, and that
				// method then receives null.
				rn.CrossDic = null;
				// Calls Run directly, so RunBefore and RunAfter are not applied to test calls.
				return this.Run(rn);
			}
			// An unknown interface id gives a failed result with empty messages.
			return JsonHelper.CreateResult(null,false, "", "");
		}
		/// <summary>
		/// 加载模块
		/// <para>
		/// 子类可以重写，做模块加载的时候的处理，该处理在组件加载和方法元数据注册之后完成（最新加载模块的时候修改，所以加载时候的方法中不能调用模块的其他方法）
		/// </para>
		/// </summary>
		public virtual void Load()
		{

		}
	}
}

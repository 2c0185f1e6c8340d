/*
 * Describes one dispatchable module method: interface id, method name, request JSON, attribute
 * levels, the cross-module CrossDic and the assembly location held in an AssemblyHelper.
 * ModuleBase.Register fills one instance per attributed method and serializes them, and
 * ModuleBase.Run reads MethodName, JsonStr and CrossDic to invoke the method. Most string getters
 * map null to an empty string, but IsFix returns its raw value and CrossDic may be null.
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

using Reference.Common;

namespace Reference.Implement {
	[Serializable]
	public class RunHelper {
		private string _InterfaceId;
		private string _MethodName;
		private string _JsonStr;
		private string _IsFix;
		private string _TestValue;
		private string _RunDesc;
		private CrossHelper _CrossDic;
		/// <summary>
		/// Starts as a new AssemblyHelper, so the ten-argument constructor can write its fields
		/// without a null check.
		/// </summary>
		private AssemblyHelper _Asm = new AssemblyHelper();
		private EnAttr _eAttr;
		private EnLog _eLog;


		//---------
		public string InterfaceId
		{
			get
			{
				return _InterfaceId??"";
			}
			set{ 
				this._InterfaceId= value;
			}
		}
		public string MethodName
		{
			get
			{
				return _MethodName??"";
			}
			set{
				this._MethodName= value;
			}
		}
		public string JsonStr
		{
			get{
				return _JsonStr??"";
			}
			set{
				this._JsonStr= value;
			}
		}
		public string IsFix
		{
			get
			{
				return _IsFix;
			}
			set
			{
				_IsFix = value;
			}
		}
		public string TestValue
		{
			get
			{
				return _TestValue??"";
			}
			set{
				this._TestValue= value;
			}
		}
		public string RunDesc
		{
			get
			{
				return _RunDesc??"";
			}
			set{
				this._RunDesc= value;
			}
		}
		public CrossHelper CrossDic
		{
			get
			{
				return _CrossDic;
			}
			set{
				this._CrossDic= value;
			}
		}

		/// <summary>
		/// 装载程序集
		/// </summary>
		public AssemblyHelper Asm
		{
			get
			{
				return _Asm;
			}
			set
			{
				_Asm = value;
			}
		}

		/// <summary>
		/// 调用跨越级别
		/// </summary>
		public EnAttr eAttr
		{
			get
			{
				return _eAttr;
			}
			set
			{
				_eAttr = value;
			}
		}
		/// <summary>
		/// 记录类型级别
		/// </summary>
		public EnLog eLog
		{
			get
			{
				return _eLog;
			}
			set{
				_eLog= value;
			}
		}
		/// <summary>
		/// 默认 构造函数
		/// </summary>
		public RunHelper() {
			// Only this constructor sets eLog to Normal; the AssemblyHelper constructor leaves
			// eLog at the enum's default value.
			eLog = EnLog.Normal;
		}
		/// <summary>
		/// 伪构造函数
		/// </summary>
		/// <param name="Asm">程序集帮助类</param>
		public RunHelper(AssemblyHelper Asm)
		{
			// Replaces the instance created by the field initializer, so this RunHelper shares the
			// caller's AssemblyHelper.
			this.Asm = Asm;
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="InterfaceId">接口名</param>
		/// <param name="Path">程序集路径</param>
		/// <param name="MethodName">函数名</param>
		/// <param name="JsonStr">JsonStr字符串</param>
		/// <param name="CrossDic">跨模块传递的数据字典</param>
		/// <param name="FileName">程序集名</param>
		/// <param name="Space">命名空间</param>
		/// <param name="Class">类名</param>
		/// <param name="eAttr">调用跨越级别</param>
		/// <param name="eLog">记录类型级别</param>
		public RunHelper(string InterfaceId,string Path,string MethodName,string JsonStr,CrossHelper CrossDic,string FileName,string Space,string Class,EnAttr eAttr,EnLog eLog) {
			this.InterfaceId = InterfaceId;
			this.MethodName = MethodName;
			this.JsonStr = JsonStr;
			this.CrossDic = CrossDic;
			// Writes into the AssemblyHelper created by the field initializer, which belongs to
			// this RunHelper alone.
			Asm.FileName = FileName;
			Asm.Space = Space;
			Asm.Class = Class;
			Asm.Path = Path;
			this.eAttr = eAttr;
			this.eLog = eLog;
		}
		/// <summary>
		/// 获得文件名
		/// </summary>
		/// <returns></returns>
		public string GetFilePath()
		{
			// Delegates to Asm, so the result depends on the FileName, Path, Space and Class set
			// there.
			return Asm.GetFilePath();
		}
		public string GetAppClass()
		{
			return Asm.GetAppClass();
		}

		/// <summary>
		/// 复制一份 RunHelper 类型，其中的 Json字符串为 ""
		/// </summary>
		/// <returns></returns>
		public RunHelper Copy()
		{
			// Copies the backing fields except _JsonStr, which becomes empty, and _CrossDic, which
			// stays null. The copy refers to the same AssemblyHelper object, so a change made
			// through either one's Asm is seen by both.
			RunHelper rh = new RunHelper();
			rh._InterfaceId = this._InterfaceId;
			rh._MethodName = this._MethodName;
			rh._JsonStr = "";
			rh._IsFix = this._IsFix;
			rh._TestValue = this._TestValue;
			rh._RunDesc = this._RunDesc;
			rh._Asm = this._Asm;
			rh._eAttr = this._eAttr;
			rh._eLog = this._eLog;
			return rh;
		}
	}
}

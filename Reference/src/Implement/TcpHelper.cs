/*
 * Implements a small load-balancing channel over TCP. On the center side, CreateListen accepts
 * connections and gives each one a reader thread. That thread parses newline-terminated JSON
 * commands to keep a request Count, PointName and PointUrl in a TcpModel held in TcpLst, and
 * GetReqModel and GetModelByName pick connections from that list. On the point side, CreateConnect
 * opens SckPoint and starts a thread that reconnects and resends SetInfo when the link drops,
 * while AddCount, DecCount and SetInfo send commands through SendMsg. TcpLst is shared between
 * threads, and every method here that reads or changes it locks on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Reference.Implement
{
	[Serializable]
	public class TcpHelper
	{
		public List<TcpModel> TcpLst;
		public Socket SckListen;

		/// <summary>
		/// Exit sets this flag to end the point-side reader loop in CreateConnect and to stop it
		/// from reconnecting.
		/// </summary>
		public bool PointExitFlag;//client负载监测通知server的通信
		public Socket SckPoint;
		public string PointName;//负载机名
		public string PointUrl;//负载机的url

		public TcpHelper()
		{
			TcpLst = new List<TcpModel>();
			PointExitFlag = false;
		}

		/// <summary>
		/// 启用监听连接(调用)
		/// </summary>
		/// <param name="host"></param>
		/// <param name="port"></param>
		public void CreateListen(string host, int port)
		{
			// A previous listener is closed before a new one is bound, so calling CreateListen
			// again rebinds instead of leaving the old socket open.
			if (SckListen != null)
			{
				// 监听中的 Socket 未连接，Shutdown 会抛出，直接 Close
				if (SckListen.Connected)
					SckListen.Shutdown(SocketShutdown.Both);
				SckListen.Close();
			}
			SckListen = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			IPAddress ip = IPAddress.Parse(host);
			IPEndPoint ipe = new IPEndPoint(ip, port);
			SckListen.Bind(ipe);
			SckListen.Listen(0);
			// AcceptCallBack re-arms BeginAccept on every call, so this single call serves every
			// later connection.
			SckListen.BeginAccept(new AsyncCallback(AcceptCallBack), SckListen);
		}

		/// <summary>
		/// 异步连接(调用)
		/// </summary>
		/// <param name="ar"></param>
		private void AcceptCallBack(IAsyncResult ar)
		{
			try
			{
				//--------------------获取连接的Socket----------------------
				Socket ServerSocket = (Socket)ar.AsyncState;
				ServerSocket.BeginAccept(new AsyncCallback(AcceptCallBack), ServerSocket);//重复监听(先于 EndAccept，接入失败时也继续)
				Socket ClientSocket = ServerSocket.EndAccept(ar);
				// Each connection gets its own thread, which blocks in Poll with an infinite
				// timeout until data or a close becomes readable.
				Thread t = new Thread((mod) =>
				{
					TcpModel model = (TcpModel)mod;
					// 本连接已收到、未处理完的内容，每条消息以换行结束
					Decoder dec = Encoding.Default.GetDecoder();
					String rest = "";
					while (model.flag)
					{
						if (model.sck.Poll(-1, SelectMode.SelectRead))
						{
							bool exit = false;
							try
							{
								byte[] bs = new byte[100];
								int recv = model.sck.Receive(bs);
								// Zero bytes means the peer closed the connection, which is
								// handled the same way as a read error.
								if (recv == 0)
								{
									exit = true;
								}
								else
								{
									//记录数据
									char[] cs = new char[bs.Length];
									rest += new String(cs, 0, dec.GetChars(bs, 0, recv, cs, 0));
									int end;
									// Every complete line is split off, and a partial message
									// stays in rest until its newline arrives. For example, a read
									// containing {"PointCmd":"AddCount"} followed by a newline and
									// {"Poi yields one AddCount and keeps {"Poi for the next read.
									while ((end = rest.IndexOf('\n')) >= 0)
									{
										String str = rest.Substring(0, end);
										rest = rest.Substring(end + 1);
										String pointCmd = JsonHelper.GetJsonStrVal(str,"PointCmd","");
										String pointUrl = JsonHelper.GetJsonStrVal(str, "PointUrl", "");
										String pointName = JsonHelper.GetJsonStrVal(str, "PointName", "");
										// Unknown or empty commands are ignored, and Count is
										// changed only on this connection's own thread.
										if (pointCmd == "AddCount")
											model.Count++;
										else if (pointCmd == "DecCount")
											model.Count--;
										else if(pointCmd == "SetInfo")
										{
											model.PointName = pointName;
											model.PointUrl = pointUrl;
										}
									}
								}
							}
							catch
							{
								exit = true;
							}
							if (exit)
							{
								//退出程序
								lock (TcpLst)
								{
									// The model is closed and removed under the list lock, so a
									// concurrent GetReqModel or GetModelByName sees it either
									// fully present or already gone.
									ModelExit(model);
									TcpLst.Remove(model);
								}
								return;
							}
						}
					}
				});
				//--------------儲存数据------------------
				lock (TcpLst)
				{
					// The model is added and its thread started inside the same lock, so the
					// reader's own removal on exit cannot run before the add.
					TcpModel tm = new TcpModel("", ClientSocket, t);
					TcpLst.Add(tm);
					t.Start(tm);
				}
				//----------------------------------
			}
			catch
			{ }
		}

		/// <summary>
		/// 获得并发数最小的请求模型(调用)
		/// </summary>
		/// <returns></returns>
		public TcpModel GetReqModel()
		{
			// Picks the connection with the smallest Count, with ties going to the earliest in the
			// list, and returns null for an empty list. For example, counts [3, 1, 1] select index
			// 1.
			int min = int.MaxValue;
			TcpModel tmod = null;
			lock (TcpLst)
			{
				for (int i = 0; i < TcpLst.Count; i++)
				{
					if (min > TcpLst[i].Count)
					{
						tmod = TcpLst[i];
						min = TcpLst[i].Count;
					}
				}
			}
			return tmod;
		}
		/// <summary>
		/// 获得请求模型(调用)
		/// </summary>
		/// <returns></returns>
		public TcpModel GetModelByName(String Name)
		{
			TcpModel tmod = null;
			lock (TcpLst)
			{
				for (int i = 0; i < TcpLst.Count; i++)
				{
					// Returns the first connection whose name matches, or null if none does. A
					// connection that has not sent SetInfo still has the empty name it started
					// with.
					if (TcpLst[i].PointName == Name)
					{
						tmod = TcpLst[i];
						break;
					}
				}
			}
			return tmod;
		}
		/// <summary>
		/// 退出model(调用)
		/// </summary>
		/// <returns></returns>
		public void ModelExit(TcpModel model)
		{
			// Clearing flag ends the reader loop at its next check.
			model.flag = false;
			// 读线程自己退出时不能中止自己，否则关闭和移出列表都不会执行
			if (model.t.IsAlive && model.t != Thread.CurrentThread)
			{
				model.t.Abort();
			}
			model.sck.Shutdown(SocketShutdown.Both);
			model.sck.Close();
		}
		/// <summary>
		/// 退出(调用)
		/// </summary>
		/// <returns></returns>
		public void Exit()
		{
			lock (TcpLst)
			{
				for (int i = 0; i < TcpLst.Count; i++)
				{
					// Closes every connection but leaves the models in TcpLst.
					ModelExit(TcpLst[i]);
				}
			}
			// The flag is set before SckPoint is shut down, so a point reader whose read then
			// fails sees it and does not reconnect.
			PointExitFlag = true;
			if (SckPoint != null && SckPoint.Connected)
			{
				SckPoint.Shutdown(SocketShutdown.Both);
				SckPoint = null;
			}
		}
		/// <summary>
		/// 子模块启动连接(调用)
		/// </summary>
		/// <param name="host"></param>
		/// <param name="port"></param>
		public void CreateConnect(String host, int port)
		{
			IPAddress ip = IPAddress.Parse(host);
			IPEndPoint ipe = new IPEndPoint(ip, port);
			SckPoint = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// Connect runs synchronously, so an unreachable center makes CreateConnect throw
			// before the reader thread is started.
			SckPoint.Connect(ipe);
			Thread t = new Thread(() =>
			{
				while (!PointExitFlag)
				{
					// The point side reads only to detect a closed link; the bytes it receives are
					// discarded.
					if (SckPoint.Poll(-1, SelectMode.SelectRead))
					{
						bool exit = false;
						try
						{
							byte[] bs = new byte[100];
							int recv = SckPoint.Receive(bs);
							if (recv == 0)
							{
								exit = true;
							}
							else
							{
							}
						}
						catch
						{
							exit = true;
						}
						// 主动退出(Exit)后不再重连
						if (exit && !PointExitFlag)
						{

							// When the link is lost, a new socket replaces SckPoint and one
							// connection attempt is made, and a failure there is swallowed. After
							// a one-second pause, SetInfo resends the last name and url.
							ip = IPAddress.Parse(host);
							ipe = new IPEndPoint(ip, port);
							SckPoint = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
							try
							{
								SckPoint.Connect(ipe);
							}
							catch (Exception)
							{
							}
							Thread.Sleep(1000);
							SetInfo(PointName, PointUrl);
						}
					}
				}
			});
			t.Start();
		}
		/// <summary>
		/// 传递内容(调用)
		/// </summary>
		/// <param name="msg"></param>
		public void SendMsg(String msg)
		{
			try
			{
				// Nothing is sent while disconnected, and send errors are swallowed, so a message
				// lost during a reconnect is not retried.
				if (SckPoint.Connected)
				{
					// 换行结束一条消息
					SckPoint.Send(Encoding.Default.GetBytes(msg + "\n"));
				}
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// 增加请求数目(调用)
		/// </summary>
		public void AddCount()
		{
			// The center's reader turns this PointCmd into Count++ on this point's TcpModel, which
			// GetReqModel uses to pick the least-loaded point.
			Dictionary<string, object> msg = JsonHelper.MakeDic(new object[] { "PointCmd", "AddCount" });
			SendMsg(JsonHelper.Serialize(msg));
		}
		/// <summary>
		/// 减少请求数目(调用)
		/// </summary>
		public void DecCount()
		{
			// The center's reader turns this PointCmd into Count-- on this point's TcpModel.
			Dictionary<string, object> msg = JsonHelper.MakeDic(new object[] { "PointCmd", "DecCount" });
			SendMsg(JsonHelper.Serialize(msg));
		}
		/// <summary>
		/// 注册服务器信息(调用)
		/// </summary>
		public void SetInfo(String PointName, String PointUrl)
		{
			// The values are stored before sending, so the reconnect loop in CreateConnect can
			// resend them after a dropped link.
			this.PointName = PointName;
			this.PointUrl = PointUrl;
			Dictionary<string, object> msg = JsonHelper.MakeDic(new object[] { "PointCmd", "SetInfo", "PointName", PointName, "PointUrl", PointUrl });
			SendMsg(JsonHelper.Serialize(msg));
		}
	}


	/// <summary>
	/// Represents one accepted connection on the center side: its socket, its reader thread, the
	/// run flag that ModelExit clears, the Count driven by AddCount and DecCount messages, and the
	/// name and url from SetInfo.
	/// </summary>
	[Serializable]
	public class TcpModel
	{
		public Socket sck;
		public String PointName;
		public int Count;
		public Thread t;
		public bool flag;
		public String PointUrl;
		public TcpModel(String PointName, Socket sck, Thread t)
		{
			this.PointName = PointName;
			this.sck = sck;
			this.t = t;
			// A new connection starts with Count 0, so GetReqModel can choose it at once. Its name
			// starts empty, so GetModelByName finds it only by an empty name until SetInfo
			// arrives.
			this.Count = 0;
			this.flag = true;
			this.PointUrl = "";
		}
	}
}

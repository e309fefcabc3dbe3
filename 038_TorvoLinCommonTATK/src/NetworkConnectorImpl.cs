/*
 * Binds a UDP sender and receiver to one local card and exchanges datagrams with one remote
 * device. Startup resolves the card's IP through NetworkCardBACServiceImpl, takes a free port pair
 * from NetworkTaskConstClass.GeneratePorts and targets port 1024 on the remote address, returning
 * early without sockets when a value is missing. A background thread polls the receiver and hands
 * each datagram to OnDataReceived on its own thread, with metadata and the sender's IP. Send and
 * Dispose share lockObj, and Shutdown disposes and clears all configuration.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using NLog;

using Newtonsoft.Json.Linq;


namespace TorvoLin.Common.TATK
{
	/// \brief 网络连接器

	public class NetworkConnectorImpl : BaseTRD, INetworkConnector
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkConnectorImpl() { }

		#region 字段
		/// <summary>
		/// NetworkCardId and RemoteIPAddressString must be set before Startup; the other fields are
		/// derived there and cleared by Dispose.
		/// </summary>
		private string __NetworkCardId;
		private string __LocalIPAddressString;
		private IPAddress __LocalIPAddress;
		private int __LocalSenderPort;
		private IPEndPoint __LocalSenderIPEndPoint;
		private int __LocalReceiverPort;
		private IPEndPoint __LocalReceiverIPEndPoint;
		private string __RemoteIPAddressString;
		private int __RemoteReceiverPort;
		private IPEndPoint __RemoteIPEndPoint;

		/// <summary>
		/// __ThreadRunning and __ARE coordinate stopping: the receive loop runs while the flag is
		/// true and sets __ARE once it exits.
		/// </summary>
		private Thread __ReceiveThread;
		private AutoResetEvent __ARE;
		private UdpClient __ReceiveServer;
		private UdpClient __SendClient;
		private bool __ThreadRunning;
		#endregion

		#region INetworkConnector成员

		/// \brief 网卡Id
	
		public string NetworkCardId { get { return __NetworkCardId; } set { __NetworkCardId = value; } }
		
		/// \brief 远程设备IP地址字符串

		public string RemoteIPAddressString { get { return __RemoteIPAddressString; } set { __RemoteIPAddressString = value; } }

		#endregion

		#region ITRD成员（由TaskInfo提供支持）

		/// \brief 启动

		public override void Startup()
		{
			//获取网卡的IP地址，如果出现错误，直接返回

			if(string.IsNullOrEmpty(__NetworkCardId))
			{
				log.Error("无法获取需要使用的网卡ID");

				return;
			}
			else
			{
				//获取该网卡的IP地址

				__LocalIPAddressString = new TorvoLin.Common.TATK.Service.Impl.NetworkCardBACServiceImpl().GetIPAddress(__NetworkCardId);

				if(string.IsNullOrEmpty(__LocalIPAddressString))
				{
					log.Error("无法获取网卡的IP地址: NetworkCardId: {0}",__NetworkCardId);

					return;
				}
				else
				{
					//获取远程主机的IP地址，为空直接返回

					if(string.IsNullOrEmpty(__RemoteIPAddressString))
					{
						log.Error("无法获取远程设备IP地址字符串");

						return;
					}
					else
					{
						//配备IP地址

						__LocalIPAddress = IPAddress.Parse(__LocalIPAddressString);
	
						//配备端口以及终节点
						
						__RemoteReceiverPort = 1024;
						// The local and remote strings are parsed outside the try block below, so
						// an invalid address throws FormatException to the caller of Startup.
						__RemoteIPEndPoint = new IPEndPoint(IPAddress.Parse(__RemoteIPAddressString),__RemoteReceiverPort);

						// Null means no free sender/receiver pair was found; Startup then returns
						// without logging and without opening sockets.
						JToken ports = NetworkTaskConstClass.GeneratePorts(__LocalIPAddressString);

						if(ports == null)
						{
							return;
						}

						__LocalSenderPort = ports.Value<int>("Sender");
						__LocalReceiverPort = ports.Value<int>("Receiver");

						__LocalSenderIPEndPoint = new IPEndPoint(__LocalIPAddress, __LocalSenderPort);
						__LocalReceiverIPEndPoint = new IPEndPoint(__LocalIPAddress, __LocalReceiverPort);

						//开启Socket侦听

						try
						{
							if(__LocalSenderIPEndPoint != null)
							{
								__SendClient = new UdpClient(__LocalSenderIPEndPoint);
								__SendClient.Client.SendBufferSize = 4096;    //4096
								__SendClient.Client.SendTimeout = 60000;      //60000毫秒
							}

							if(__LocalReceiverIPEndPoint != null)
							{
								__ReceiveServer = new UdpClient(__LocalReceiverIPEndPoint);
								__ReceiveServer.EnableBroadcast = false;
								__ReceiveServer.Client.ReceiveBufferSize = 4096; //4096
								__ReceiveServer.Client.ReceiveTimeout = 60000;   //60000毫秒
	
								__ReceiveThread = new Thread(UDPServerHeader);
								__ReceiveThread.IsBackground = true;
								__ReceiveThread.Name = "网卡"+NetworkCardId+"UDP接收服务器线程";
								// Set before the thread starts, so a Shutdown that comes before the
								// thread runs still waits for it; StopServerThread only waits when
								// this flag is true.
								__ThreadRunning = true;
								__ReceiveThread.Start();
							}
						}
						catch(Exception ex)
						{
							log.Error(ex,"UDP绑定失败");

							// Stops the loop if it had started, then closes whichever sockets were
							// opened, leaving the connector with none.
							StopServerThread();

							if(__ReceiveServer!=null)
							{
								__ReceiveServer.Close();
								__ReceiveServer = null;
							}
	
							if(__SendClient!=null)
							{
								__SendClient.Close();
								__SendClient = null;
							}
						}
					}
				}
			}
		}

		/// \brief 停止
	
		public override void Shutdown()
		{
			Dispose();
		}

		/// \brief 向网卡提交数据

		public override void Send(byte[] param)
		{
			// Send and Dispose take the same lock, so sockets are not closed in the middle of a
			// send; with no send socket the data is dropped without a log entry.
			lock(lockObj)
			{
				if(__SendClient != null)
				{
					try
					{
						__SendClient.Send(param,param.Length,__RemoteIPEndPoint);
					}
					catch(Exception ex)
					{
						log.Error(ex,"数据发送失败");
					}
				}
			}
		}

		/// \brief 回收所有占用的资源

		public override void Dispose()
		{
			base.Dispose();

			// Dispose sets lockObj to null at the end, so a second call skips socket teardown and
			// only clears the fields again.
			if(lockObj != null)
			{
				lock(lockObj)
				{
					//停止接收服务

					StopServerThread();
					if(__ReceiveServer!=null)
					{
						__ReceiveServer.Close();
						__ReceiveServer = null;
					}
	
					//回收发送网络资源

					if(__SendClient!=null)
					{
						__SendClient.Close();
						__SendClient = null;
					}
				}
				lockObj = null;
			}

			// Configuration is cleared as well, so reuse needs NetworkCardId and
			// RemoteIPAddressString set again before Startup.
			__NetworkCardId = null;
			__LocalIPAddressString = null;
			__LocalIPAddress = null;
			__LocalReceiverPort = 0;
			__LocalReceiverIPEndPoint = null;
			__LocalSenderPort = 0;
			__LocalSenderIPEndPoint = null;
			__RemoteIPAddressString = null;
			__RemoteReceiverPort = 0;
			__RemoteIPEndPoint = null;
		}
		#endregion

		#region 非接口成员
		private object lockObj = new object();

		/// \brief 接收服务器线程

		private void UDPServerHeader()
		{
			// Receive is called only when Available reports pending bytes, so the loop does not
			// wait on an empty socket and rechecks the flag on each pass.
			while(__ThreadRunning)
			{
				//判断是否有数据到来

				if(__ReceiveServer.Available >0)
				{
					IPEndPoint iep = new IPEndPoint(IPAddress.Any,0);

					byte[] data = __ReceiveServer.Receive(ref iep);

					// Each datagram gets its own thread, so a slow OnDataReceived handler does not
					// hold up reception, and callbacks may run concurrently.
					new Thread(()=>Response(data,iep)).Start();
				}
			}
			
			if(__ARE != null)
			{
				__ARE.Set ();
			}
		}

		/// \brief 响应数据

		private void Response(byte[] data , IPEndPoint iep)
		{
			//提取IP地址

			string ip = iep.Address.ToString();

			//处理数据

			if(OnDataReceived != null)
			{
				JToken jt = null;

				//复用额外信息

				if(Tag != null)
				{
					// A JToken Tag is deep-cloned per datagram, so adding IPAddress never changes
					// the shared Tag; a Tag of any other type is ignored and default metadata is
					// built instead.
					JToken sourcejt = Tag as JToken;

					if(sourcejt!=null)
					{
						jt = sourcejt.DeepClone();
					}
				}

				//如果为空或者不存在，重新创建

				if(jt == null)
				{
					jt = new JObject();

					jt["ScanType"] = "Network";
					jt["ScanInterface"] = __NetworkCardId;

					jt["NetworkCardId"] = __NetworkCardId;
				}

				//附加上IP地址

				jt["IPAddress"] = ip;

				//调用回调
	
				try
				{
					OnDataReceived(Task,jt,data);
				}
				catch(Exception ex)
				{
					log.Error(ex,"处理获取到的数据时发生错误");
				}
			}
		}

		/// <summary>
		/// Creates the event before clearing the flag so the exiting loop has an event to set, then
		/// waits on it with no timeout until the loop ends.
		/// </summary>
		private void StopServerThread()
		{
			if(__ReceiveThread!=null)
			{
				if(__ThreadRunning)
				{
					__ARE = new AutoResetEvent(false);
					__ThreadRunning=false;
					__ARE.WaitOne();	
				}
				__ReceiveThread = null;
			}
		}

		#endregion
	}
}

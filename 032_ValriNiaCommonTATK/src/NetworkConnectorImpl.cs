/*
 * Links a network card's local IP address to a remote device over UDP, using one socket for
 * sending and another for receiving. The card id and remote IP come from the data constructor or
 * the properties. RenderUI resolves them into local and remote endpoints, and Startup binds a
 * socket to each local endpoint it finds and starts a background receive loop. Each datagram
 * received goes to a new thread, which calls OnDataReceived with Task, a JSON description of the
 * source and the bytes. Stopping uses the ThreadRunning flag and the ARE event, so Dispose waits
 * for the loop to exit before closing the sockets; Shutdown and CloseUI both just call Dispose.
 */
using System;
using System.Linq;
using System.Threading;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using ValriNia.Common.TATK;
using System.Net;
using System.Net.Sockets;
using NLog;

namespace ValriNia.Common.TATK
{
    /// <summary>
    /// 网络连接器，默认实现
    /// </summary>
    public class NetworkConnectorImpl : INetworkConnector
    {
        /// <summary>
        /// 日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 扫描处理线程锁
        /// </summary>
        private Object __ScanInterfaceLock = new Object();
        /// <summary>
        /// 扫描处理线程锁
        /// </summary>
        public Object ScanInterfaceLock
        {
            // Send and Dispose both lock on this object, and Dispose sets it to null at the end.
            get { return this.__ScanInterfaceLock; }
            set { this.__ScanInterfaceLock = value; }
        }

        /// <summary>
        /// 任务
        /// </summary>
        private Object __Task;
        /// <summary>
        /// 任务
        /// </summary>
        public Object Task
        {
            // Passed through unchanged as the first argument of each OnDataReceived call.
            get { return this.__Task; }
            set { this.__Task = value; }
        }

        /// <summary>
        /// 网卡ID
        /// </summary>
        private string __NetworkCardId;
        /// <summary>
        /// 网卡ID
        /// </summary>
        public string NetworkCardId
        {
            get { return this.__NetworkCardId; }
            set { this.__NetworkCardId = value; }
        }

        /// <summary>
        /// 网卡IP地址字符串
        /// </summary>
        private string __LocalIPAddressString;
        /// <summary>
        /// 网卡IP地址字符串
        /// </summary>
        public string LocalIPAddressString
        {
            get { return this.__LocalIPAddressString; }
            set { this.__LocalIPAddressString = value; }
        }

        /// <summary>
        /// 网卡IP地址
        /// </summary>
        private IPAddress __LocalIPAddress;
        /// <summary>
        /// 网卡IP地址
        /// </summary>
        public IPAddress LocalIPAddress
        {
            get { return this.__LocalIPAddress; }
            set { this.__LocalIPAddress = value; }
        }

        /// <summary>
        /// 本机发送端口
        /// </summary>
        private int __LocalSenderPort;
        /// <summary>
        /// 本机发送端口
        /// </summary>
        public int LocalSenderPort
        {
            get { return this.__LocalSenderPort; }
            set { this.__LocalSenderPort = value; }
        }

        /// <summary>
        /// 本机发送端口终结点
        /// </summary>
        private IPEndPoint __LocalSenderIPEndPoint;
        /// <summary>
        /// 本机发送端口终结点
        /// </summary>
        public IPEndPoint LocalSenderIPEndPoint
        {
            get { return this.__LocalSenderIPEndPoint; }
            set { this.__LocalSenderIPEndPoint = value; }
        }

        /// <summary>
        /// 本机接收端口
        /// </summary>
        private int __LocalReceiverPort;
        /// <summary>
        /// 本机接收端口
        /// </summary>
        public int LocalReceiverPort
        {
            get { return this.__LocalReceiverPort; }
            set { this.__LocalReceiverPort = value; }
        }

        /// <summary>
        /// 本机接收端口终结点
        /// </summary>
        private IPEndPoint __LocalReceiverIPEndPoint;
        /// <summary>
        /// 本机接收端口终结点
        /// </summary>
        public IPEndPoint LocalReceiverIPEndPoint
        {
            get { return this.__LocalReceiverIPEndPoint; }
            set { this.__LocalReceiverIPEndPoint = value; }
        }

        /// <summary>
        /// 远程IP地址字符串
        /// </summary>
        private string __RemoteIPAddressString;
        /// <summary>
        /// 远程IP地址字符串
        /// </summary>
        public string RemoteIPAddressString
        {
            get { return this.__RemoteIPAddressString; }
            set { this.__RemoteIPAddressString = value; }
        }

        /// <summary>
        /// 远程接收端口
        /// </summary>
        private int __RemoteReceiverPort;
        /// <summary>
        /// 远程接收端口
        /// </summary>
        public int RemoteReceiverPort
        {
            get { return this.__RemoteReceiverPort; }
            set { this.__RemoteReceiverPort = value; }
        }

        /// <summary>
        /// 远程IP地址终结点
        /// </summary>
        private IPEndPoint __RemoteIPEndPoint;
        /// <summary>
        /// 远程IP地址终结点
        /// </summary>
        public IPEndPoint RemoteIPEndPoint
        {
            get { return this.__RemoteIPEndPoint; }
            set { this.__RemoteIPEndPoint = value; }
        }

        /// <summary>
        /// 接收线程，独立的UDP接收线程
        /// </summary>
        private Thread __ReceiveThread;
        /// <summary>
        /// 接收线程，独立的UDP接收线程
        /// </summary>
        public Thread ReceiveThread
        {
            get { return this.__ReceiveThread; }
            set { this.__ReceiveThread = value; }
        }

        /// <summary>
        /// 线程结束回调事件，线程已经开始结束时触发
        /// </summary>
        private AutoResetEvent __ARE;
        /// <summary>
        /// 线程结束回调事件，线程已经开始结束时触发
        /// </summary>
        public AutoResetEvent ARE
        {
            get { return this.__ARE; }
            set { this.__ARE = value; }
        }

        /// <summary>
        /// 数据接收服务器
        /// </summary>
        private UdpClient __ReceiveServer;
        /// <summary>
        /// 数据接收服务器
        /// </summary>
        public UdpClient ReceiveServer
        {
            get { return this.__ReceiveServer; }
            set { this.__ReceiveServer = value; }
        }

        /// <summary>
        /// 数据发送客户端
        /// </summary>
        private UdpClient __SendClient;
        /// <summary>
        /// 数据发送客户端
        /// </summary>
        public UdpClient SendClient
        {
            get { return this.__SendClient; }
            set { this.__SendClient = value; }
        }

        /// <summary>
        /// 线程运行
        /// </summary>
        private bool __ThreadRunning = false;
        /// <summary>
        /// 线程运行
        /// </summary>
        public bool ThreadRunning
        {
            // This flag is the receive loop's condition. StopServerThread clears it only after
            // creating the event that the loop signals on exit.
            get { return this.__ThreadRunning; }
            set { this.__ThreadRunning = value; }
        }
        /// <summary>
        /// 网卡服务
        /// </summary>
        private INetworkCardService __NetworkCardService;
        /// <summary>
        /// 网卡服务
        /// </summary>
        public INetworkCardService NetworkCardService
        {
            get { return this.__NetworkCardService; }
            set { this.__NetworkCardService = value; }
        }

        /// <summary>
        /// 数据已接收回调事件
        /// </summary>
        private Action<object, object, byte[]> __OnDataReceived;
        /// <summary>
        /// 数据已接收回调事件
        /// </summary>
        public Action<object, object, byte[]> OnDataReceived
        {
            get { return this.__OnDataReceived; }
            // Invoked from a separate thread for each datagram, so calls can overlap and need not
            // run in arrival order.
            set { this.__OnDataReceived = value; }
        }

        /// <summary>
        /// 扫描仪类型
        /// </summary>
        public string ScanType
        {
            // Always reports "Network", and assignments are ignored.
            get { return "Network"; }
            set { ; }
        }

        /// <summary>
        /// 扫描仪接口
        /// </summary>
        public string ScanInterface
        {
            // Another name for NetworkCardId; it reads and writes the same field.
            get { return this.__NetworkCardId; }
            set { this.__NetworkCardId = value; }
        }

        /// <summary>
        /// 远程设备
        /// </summary>
        public JToken RemoteDevice
        {
            // Returns null until a remote IP is known. Otherwise it returns IPAddress and Port,
            // and Port stays 0 until RenderUI sets it to 1024.
            get {
                JToken result = null;
                if (this.__RemoteIPAddressString != null && this.__RemoteIPAddressString.Length > 0)
                {
                    result = new JObject();
                    result["IPAddress"] = this.__RemoteIPAddressString;
                    result["Port"] = this.__RemoteReceiverPort;
                }
                return result;
            }
            set {
                JToken param = value;
                if (param != null)
                {
                    // Only IPAddress is taken from the value, and any Port in it is ignored. A
                    // null value leaves the address unchanged.
                    this.__RemoteIPAddressString = param.Value<string>("IPAddress");
                }
            }
        }

        /// <summary>
        /// 无参构造器
        /// </summary>
        public NetworkConnectorImpl()
        {
            
        }

        /// <summary>
        /// 自定义构造器
        /// </summary>
        /// <param name="param">设备属性</param>
        /// <param name="callback">数据接收回调事件</param>
        public NetworkConnectorImpl(JToken param, Action<object, object, byte[]> callback)
        {
            // NetworkCardId is preferred, and ScanInterface is the fallback when it is missing or
            // empty, which matches the ScanInterface property being an alias for the card id.
            this.__NetworkCardId = param.Value<string>("NetworkCardId");
            if(this.__NetworkCardId == null || this.__NetworkCardId.Length < 1)
            {
                this.__NetworkCardId = param.Value<string>("ScanInterface");
            }
            this.__RemoteIPAddressString = param.Value<string>("RemoteIPAddress");
            this.__OnDataReceived = callback;
        }

        /// <summary>
        /// 显示UI
        /// </summary>
        public void RenderUI()
        {
            //构造网卡服务
            this.__NetworkCardService = new NetworkCardServiceImpl();
            // The local address is looked up by NetworkCardId through GetIPAddress on a separately
            // constructed card service. A null or empty answer returns with the endpoints unset,
            // so a later Startup binds nothing and starts no thread.
            this.__LocalIPAddressString = new TorvoLin.Common.TATK.Service.Impl.NetworkCardBACServiceImpl().GetIPAddress(this.NetworkCardId);
            if(this.__LocalIPAddressString == null || this.LocalIPAddressString.Length < 1)
            {
                return;
            }
            // IPAddress.Parse throws on a null or malformed string, and this method catches
            // nothing, so both the local and the remote address strings must be valid here.
            this.__LocalIPAddress = IPAddress.Parse(this.__LocalIPAddressString);
            // The remote receiving port is fixed at 1024.
            this.__RemoteReceiverPort = 1024;
            this.__RemoteIPEndPoint = new IPEndPoint(IPAddress.Parse(this.__RemoteIPAddressString), this.__RemoteReceiverPort);
            // The port pair is derived from the local address. A null result returns with the
            // remote endpoint set but both local endpoints unset, so Startup again does nothing.
            JToken ports = TorvoLin.Common.TATK.NetworkTaskConstClass.GeneratePorts(this.__LocalIPAddressString);
            if(ports == null)
            {
                return;
            }
            this.__LocalSenderPort = ports.Value<int>("Sender");
            this.__LocalReceiverPort = ports.Value<int>("Receiver");
            // Both local endpoints use the card's address and differ only in port.
            this.__LocalSenderIPEndPoint = new IPEndPoint(this.__LocalIPAddress, this.__LocalSenderPort);
            this.__LocalReceiverIPEndPoint = new IPEndPoint(this.__LocalIPAddress, this.__LocalReceiverPort);
        }

        /// <summary>
        /// 关闭UI
        /// </summary>
        public void CloseUI()
        {
            this.Dispose();
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Startup()
        {
            try
            {
                // Send客户端
                if (this.__LocalSenderIPEndPoint != null)
                {
                    // Binding to a fixed local endpoint throws a SocketException when the port is
                    // taken or the address is not on this machine, and that exception is handled
                    // by the catch below.
                    this.__SendClient = new UdpClient(this.__LocalSenderIPEndPoint);
                    // 设置缓冲区大小：4096个字节
                    this.__SendClient.Client.SendBufferSize = 4096;
                    // 设置超时时间：60000毫秒
                    this.__SendClient.Client.SendTimeout = 60000;
                    
                }
                // Receive服务器
                if (this.__LocalReceiverIPEndPoint != null)
                {
                    this.__ReceiveServer = new UdpClient(this.__LocalReceiverIPEndPoint);
                    this.__ReceiveServer.EnableBroadcast = false;
                    // 设置缓冲区大小：4096个字节
                    this.__ReceiveServer.Client.ReceiveBufferSize = 4096;
                    // 设置超时时间：60000毫秒
                    this.__ReceiveServer.Client.ReceiveTimeout = 60000;
                    // A background thread does not keep the process alive.
                    this.__ReceiveThread = new Thread(UDPServerHeader);
                    this.__ReceiveThread.IsBackground = true;
                    this.__ReceiveThread.Name = "网卡" + this.NetworkCardId + "UDP接收服务器线程";
                    // Set before the thread starts, so a Shutdown that comes before the thread
                    // runs still waits for it; StopServerThread only waits when this flag is true.
                    this.__ThreadRunning = true;
                    this.__ReceiveThread.Start();
                }
            }
            catch (Exception e)
            {
                log.Error(e, "UDP绑定失败");
                // Cleanup stops a thread that may already be running, then closes both sockets, so
                // a failed Startup leaves neither socket bound. If the receiver failed to bind, no
                // thread was created and StopServerThread does nothing.
                this.StopServerThread();
                if (this.ReceiveServer != null)
                {
                    this.ReceiveServer.Close();
                    this.ReceiveServer = null;
                }
                if (this.SendClient != null)
                {
                    this.SendClient.Close();
                    this.SendClient = null;
                }
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public void Shutdown()
        {
            this.Dispose();
        }

        /// <summary>
        /// 发送数据 
        /// </summary>
        /// <param name="param">日志数据 </param>
        public void Send(byte[] param)
        {
            // The lock keeps Send from using SendClient while Dispose closes and clears it. Before
            // Startup, or after a failed one, there is no client and nothing is sent. Datagrams go
            // to RemoteIPEndPoint, and send errors are logged, not rethrown.
            lock (__ScanInterfaceLock)
            {
                if (this.SendClient != null)
                {
                    try
                    {
                        this.SendClient.Send(param, param.Length, this.RemoteIPEndPoint);
                    }
                    catch(Exception e)
                    {
                        log.Error(e, "数据发送失败");
                    }
                }
            }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // A null lock marks a connector that was already disposed, so a second call skips
            // socket cleanup and only clears the fields again.
            if (__ScanInterfaceLock != null)
            {
                lock (__ScanInterfaceLock)
                {
                    // The loop is stopped and waited for before the receiving socket closes, so it
                    // never polls a closed socket.
                    this.StopServerThread();
                    if (this.__ReceiveServer != null)
                    {
                        this.__ReceiveServer.Close();
                        this.__ReceiveServer = null;
                    }
                    if (this.__SendClient != null)
                    {
                        this.__SendClient.Close();
                        this.__SendClient = null;
                    }
                }
                this.__ScanInterfaceLock = null;
            }
            // With these cleared, another Startup binds nothing unless the card id and remote
            // address are set again and RenderUI runs again.
            this.__Task = null;
            this.__NetworkCardId = null;
            this.__LocalIPAddressString = null;
            this.__LocalIPAddress = null;
            this.__LocalReceiverPort = 0;
            this.__LocalReceiverIPEndPoint = null;
            this.__LocalSenderPort = 0;
            this.__LocalSenderIPEndPoint = null;
            this.__NetworkCardService = null;
            this.__RemoteIPAddressString = null;
            this.__RemoteReceiverPort = 0;
            this.__RemoteIPEndPoint = null;
        }

        /// <summary>
        /// 循环线程方法
        /// </summary>
        private void UDPServerHeader()
        {
            // Polling Available instead of blocking in Receive lets the loop notice the cleared
            // flag on its next pass, rather than after the 60-second receive timeout.
            while (this.__ThreadRunning)
            {
                if (__ReceiveServer.Available > 0)
                {
                    // Receive overwrites this endpoint with the sender's address and port.
                    IPEndPoint iep = new IPEndPoint(IPAddress.Any, 0);
                    // data and iep are declared inside the loop, so each dispatched thread
                    // captures its own datagram and sender.
                    byte[] data = __ReceiveServer.Receive(ref iep);
                    (new Thread(() => Response(data, iep))).Start();
                }
            }
            // Signalling on exit releases the WaitOne in StopServerThread.
            if (this.__ARE != null)
            {
                this.__ARE.Set();
            }
        }

        /// <summary>
        /// 响应请求
        /// </summary>
        /// <param name="data">请求数据</param>
        /// <param name="iep">请求IP和端口</param>
        private void Response(byte[] data, IPEndPoint iep)
        {
            // Only the sender's address is reported; its port is dropped.
            string Address = iep.Address.ToString();
            if (this.__OnDataReceived != null)
            {
                // ScanInterface and NetworkCardId carry the same card id, matching the property
                // alias.
                JToken param = new JObject();
                param["ScanType"] = "Network";
                param["ScanInterface"] = this.__NetworkCardId;
                param["NetworkCardId"] = this.__NetworkCardId;
                param["IPAddress"] = Address;
                try
                {
                    // A failing callback is logged, so its exception ends only this short-lived
                    // thread instead of going unhandled.
                    this.__OnDataReceived(this.__Task, param, data);
                }
                catch(Exception e)
                {
                    log.Error(e, "处理获取到的数据时发生错误");
                }
            }
        }

        /// <summary>
        /// 停止服务器线程
        /// </summary>
        private void StopServerThread()
        {
            // Nothing is awaited when no thread exists or the flag is already clear, and the
            // thread field is cleared either way.
            if (this.__ReceiveThread != null)
            {
                if (this.__ThreadRunning)
                {
                    // The event must exist before the flag is cleared, because the loop checks for
                    // the event only after leaving. Clearing the flag first could let the loop
                    // exit without signalling and leave WaitOne blocked. Callback threads the loop
                    // has already started are not waited for.
                    this.__ARE = new AutoResetEvent(false);
                    this.__ThreadRunning = false;
                    this.__ARE.WaitOne();
                }
                this.__ReceiveThread = null;
            }
        }
    }
}

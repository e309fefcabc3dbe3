/*
 * Implements ITDCPNetworkConnector on BaseTRD for one network card, exchanging frames of Ethertype
 * 0x5448. After NetworkCardId is set, Startup opens the card twice through SharpPcap. The
 * receiving handle filters for that Ethertype and hands each frame to OnDataReceived on a new
 * thread; the sending handle is used by Send. Send and Dispose share lockObj, so no frame is sent
 * while the handles are being closed, and Shutdown only disposes. GetMACAddress looks the card up
 * by the same ID without needing Startup.
 */
using NLog;
using Newtonsoft.Json.Linq;
using SharpPcap;
using SharpPcap.LibPcap;
using System;
using System.Linq;
using System.Threading;

namespace TorvoLin.P600.DCP
{
    public class TDCPNetworkConnectorImpl : TorvoLin.Common.TATK.BaseTRD,ITDCPNetworkConnector
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Dispose sets this to null, which makes a second Dispose skip closing the handles.
        /// </summary>
        private object lockObj = new object();

        private string __NetworkCardId;
        private ILiveDevice __ReceiveServer;
        private ILiveDevice __SendClient;
        private string __ProtocolFilter;
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;


        #region 属性

        /// <summary>
        /// 网卡ID
        /// </summary>
        public string NetworkCardId
        {
            get
            {
                return __NetworkCardId;
            }
            set
            {
                __NetworkCardId = value;
            }
        }
        
        #endregion


        /// <summary>
        /// 启动
        /// </summary>
        public override void Startup()
        {
            // A pcap filter expression that passes only frames whose Ethertype is 0x5448; both
            // handles use it.
            __ProtocolFilter = "ether proto 0x5448";

            // With no card ID or no matching device, Startup returns silently and leaves both
            // handles null, so Send does nothing.
            if (string.IsNullOrEmpty(__NetworkCardId))
            {
                return;
            }

            __ReceiveServer = GetCaptureDevice(__NetworkCardId);
            if (__ReceiveServer == null)
            {
                return;
            }

            // Open the device for capturing
            // Off Windows, libpcap has no pcap_open, which SharpPcap needs for the no-capture modes:
            // there the card opens plainly and callers tell its own frames apart (DCPFrameHelper).
            DeviceModes modes = IsWindows ? DeviceModes.NoCaptureLocal : DeviceModes.None;

            // The device is opened with a 1000 ms read timeout; the filter is set after Open
            // because a pcap filter can only be applied to an open device.
            __ReceiveServer.Open(modes, 1000);
            __ReceiveServer.Filter = __ProtocolFilter;
            
            // The handler is attached before StartCapture so that no frame captured after the
            // start is missed.
            __ReceiveServer.OnPacketArrival += ReceiveServerOnPacketArrival;
            
            // Start capture packets
            __ReceiveServer.StartCapture();

            // CaptureDeviceList.New builds fresh device objects, so this is a second handle to the
            // same card, separate from the receiving one.
            __SendClient = GetPcapDevice(__NetworkCardId);
            if (__SendClient == null)
            {
                return;
            }

            // On Windows this handle adds NoCaptureRemote to NoCaptureLocal; it never starts
            // capturing and has no arrival handler, so only Send uses it.
            modes = IsWindows ? DeviceModes.NoCaptureRemote | DeviceModes.NoCaptureLocal : DeviceModes.None;

            __SendClient.Open(modes, 1000);
            __SendClient.Filter = __ProtocolFilter;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        public override void Shutdown()
        {
            Dispose();
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="param"></param>
        public override void Send(byte[] param)
        {
            lock (lockObj)
            {
                // Send does nothing before a successful Startup; SendPacket failures are logged,
                // not thrown.
                if (__SendClient != null)
                {
                    try
                    {
                        __SendClient.SendPacket(param, null);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "数据发送失败");

                    }
                }

            }
        }

        /// <summary>
        /// 垃圾清理
        /// </summary>
        public override void Dispose()
        {
            // The base is disposed first; then both handles are closed under the lock, so no Send
            // can run on a closing handle.
            base.Dispose();

            if (lockObj != null)
            {
                lock (lockObj)
                {
                    if (__ReceiveServer != null)
                    {
                        // StopCapture is called only while capture is running; Close then releases
                        // the device.
                        if (__ReceiveServer.Started)
                        {
                            __ReceiveServer.StopCapture();
                        }

                        __ReceiveServer.Close();

                        __ReceiveServer = null;
                    }

                    if (__SendClient != null)
                    {
                        __SendClient.Close();

                        __SendClient = null;
                    }
                }

                lockObj = null;
            }

            __NetworkCardId = null;
        }

        /// <summary>
        /// 获得MAC地址
        /// </summary>
        /// <returns></returns>
        public string GetMACAddress()
        {
            string result = null;

            // Returns null for a missing ID or when no device has exactly this name.
            if (string.IsNullOrEmpty(__NetworkCardId))
            {
                return result;
            }

            var devices = CaptureDeviceList.New();
            if (devices == null)
            {
                return result;
            }

            if (devices.Count < 1)
            {
                return result;
            }

            foreach (var device in devices)
            {
                var deviceName = device.Name;
                if (string.IsNullOrEmpty(deviceName))
                {
                    continue;
                }

                if (deviceName == __NetworkCardId)
                {
                    result = device.MacAddress.ToString();

                    break;
                }
            }

            return result;
        }
        
        /// <summary>
        /// 获得网卡
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private ILiveDevice GetCaptureDevice(string param)
        {
            ILiveDevice result = null;

            if (string.IsNullOrEmpty(param))
            {
                return result;
            }

            var devices = CaptureDeviceList.New();
            if (devices == null)
            {
                return result;
            }

            if (devices.Count < 1)
            {
                return result;
            }

            // Returns the first device whose name equals param exactly, or null.
            foreach (var device in devices)
            {
                var deviceName = device.Name;
                if (string.IsNullOrEmpty(deviceName))
                {
                    continue;
                }

                if (deviceName == param)
                {
                    result = device;
                }
                
                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 获得PCAP设备
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private ILiveDevice GetPcapDevice(string param)
        {
            ILiveDevice result = null;

            if (string.IsNullOrEmpty(param))
            {
                return result;
            }

            var devices = CaptureDeviceList.New();
            if (devices == null)
            {
                return result;
            }

            if (devices.Count < 1)
            {
                return result;
            }

            foreach (var device in devices)
            {
                var deviceName = device.Name;
                if (string.IsNullOrEmpty(deviceName))
                {
                    continue;
                }

                // This is the same exact-name lookup as GetCaptureDevice over its own fresh device
                // list; the first match ends the loop.
                if (deviceName == param)
                {
                    result = device;
                }
                else
                {
                    continue;
                }

                if (result != null)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReceiveServerOnPacketArrival(object sender, PacketCapture e)
        {
            // The captured data is copied to an array because PacketCapture's data is valid only
            // during this callback, while the worker thread below uses it later.
            var bytes = e.Data.ToArray();
            var deviceName = e.Device.Name;
            var deviceMAC = e.Device.MacAddress.ToString();
            
            JToken taskInfo = null;
            // When Tag holds a JToken, that same object is updated for each frame and passed on;
            // otherwise a new object with default scan fields is built for each frame.
            if (base.Tag != null)
            {
                taskInfo = base.Tag as JToken;
            }

            if(taskInfo == null )
            {
                taskInfo = new JObject();

                taskInfo["ScanType"] ="Network";
                taskInfo["ScanProtocol"] = "TDCP2024";
                taskInfo["ScanInterface"] = __NetworkCardId;
            }

            // The receiving card's name and MAC are written on every frame, overwriting the
            // earlier values in a shared Tag.
            taskInfo["NetworkCardId"] = deviceName;
            taskInfo["MACAddress"] = deviceMAC;

            // Each frame gets its own thread, so the callback does not hold up the capture loop,
            // and callbacks for different frames may run at the same time; callback exceptions are
            // logged and swallowed.
            var thread = new Thread(() => {
                if (base.OnDataReceived != null)
                {
                    try
                    {
                        base.OnDataReceived(base.Task, taskInfo, bytes);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "回调函数执行错误");
                    }
                }
            });
            thread.Start();
            
        }
    }
}

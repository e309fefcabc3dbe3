/*
 * Discovers devices on a chosen network adapter by broadcasting a DCP scan request and collecting
 * the replies into a controller list and a slave list. ScanDevice shuts down any previous task
 * held in Task and clears the lists. It then builds a new task instance with timeout, optional UI,
 * main and singleton workers, registers the adapter id, MAC address and request id as task
 * resources, and sends the broadcast frame through a network connector. Each reply arrives in
 * OnDataReceived, which checks it against those resources, decodes the scan fields into a JObject
 * and files it under lockObj by device type prefix, skipping repeated serial numbers. GetCPUList
 * and GetSlaveDeviceList hand out deep copies of whatever has been collected so far.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using Nunycode;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using TorvoLin.Common.TATK;
using TorvoLin.P600.DCP;

namespace PelmeDor.P600.Remoter.Impl
{
    /// <summary>
    /// Registered under the name DeviceScanner as the implementation of IDeviceScanner; the class
    /// also marks itself ITTSingleton and is handed to the task's singleton worker in ScanDevice.
    /// </summary>
    [AppConfig(Name = "DeviceScanner", Type = typeof(IDeviceScanner))]
    public class DeviceScannerImpl : IDeviceScanner, ITTSingleton, IDisposable
    {
        /// <summary>
        /// Guards CPUList, SlaveDeviceList and DeviceSNList. ScanDevice clears them, OnDataReceived
        /// fills them from the connector callback and the getters copy them, so any new access to
        /// those lists should take this lock too.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Holds entries whose DeviceType starts with PU6, each a JObject built in OnDataReceived.
        /// </summary>
        private List<JToken> CPUList = new List<JToken>();

        /// <summary>
        /// Holds entries whose DeviceType starts with CI6, built the same way as the CPUList
        /// entries.
        /// </summary>
        private List<JToken> SlaveDeviceList = new List<JToken>();

        /// <summary>
        /// 已扫描的设备序列号列表，用于去重
        /// </summary>
        private List<string> DeviceSNList = new List<string>();

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// ScanDevice and Dispose read this as an ITTInstance to shut down a running scan; any
        /// value of another type is ignored by both.
        /// </summary>
        public object Task { get; set; }

        /// <summary>
        /// Starts a new scan and returns once the request frame has been sent. Results arrive later
        /// through OnDataReceived, so the getters only return devices whose replies have already
        /// been processed. param supplies the adapter id under NetworkCardId and the ShowUI flag.
        /// </summary>
        public void ScanDevice(JToken param)
        {
            log.Debug("扫描设备...");
            ITTInstance task;
            // A previous scan still held in Task is shut down first, so an earlier scan does not
            // keep running alongside the new one.
            task = Task as ITTInstance;
            if (task != null)
            {
                task.Shutdown();
                task = null;
            }
            // Clearing under the lock keeps a callback still in progress from adding entries
            // halfway through. DeviceSNList is cleared as well; otherwise devices found in the
            // last scan would count as duplicates and be dropped.
            lock (lockObj)
            {
                // 清除设备列表
                CPUList.Clear();
                SlaveDeviceList.Clear();
                DeviceSNList.Clear();
            }
            string networkCardId = param.Value<string>("NetworkCardId");
            bool showUI = param.Value<bool>("ShowUI");
            task = new TTInstanceImpl();
            // The checker bounds how long the task runs, and the two branches below choose how its
            // limits are set.
            ITTTimeoutChecker checker = new TTTimeoutCheckerImpl();
            checker.Enable = true;
            checker.IsError = false;
            
            // With UI, the UI worker creates a DeviceScanPage on demand and the checker splits its
            // limit into a back total and a front total. Without UI, a single total applies.
            if (showUI)
            {
                ITTUIWorker uiObj = new TTUIWorkerImpl();
                uiObj.OnCreateUI = () =>
                {
                    return new DeviceScanPage();
                };
                task.AddObject(uiObj);
                checker.BackWait = true;
                checker.BackTotal = 30;
                checker.FrontTotal = 5;
            }
            else
            {
                checker.BackWait = false;
                checker.Total = 30;
            }
            task.AddObject(checker);
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            task.AddObject(mainWorker);
            ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
            // Hands this scanner to the task as its singleton; it is the same object whose
            // OnDataReceived is wired to the connector below.
            singletonWorker.Singleton = this;
            task.AddObject(singletonWorker);
            task.Run();

            // Connector and resource setup happens under the task's own lock. If there is no lock
            // object, the scan gives up and shuts the task down without sending anything.
            object taskLock = TTLockHelper.GetTaskLock(task);
            if (taskLock == null)
            {
                task.Shutdown();
                return;
            }
            lock (taskLock)
            {
                ITTResourceWorker resourceWorker = null;
                // ResourceWorker is not added in this method. If the task does not provide one,
                // the scan stops here and no frame is sent.
                task.TryGetObject("ResourceWorker", out resourceWorker);
                if (resourceWorker == null)
                {
                    task.Shutdown();
                    return;
                }
                // The generated XID is stored as the RequestId resource and placed in the frame
                // header. OnDataReceived accepts only replies that echo this value.
                int requestId = DCPXID.DCPType.GenerateXID();
                ITDCPNetworkConnector networkConnector = new TDCPNetworkConnectorImpl();
                networkConnector.NetworkCardId = networkCardId;
                // The adapter's own MAC becomes the frame sender and is later compared against the
                // receiver address of every reply.
                string macAddress = networkConnector.GetMACAddress();
                networkConnector.OnDataReceived = OnDataReceived;
                networkConnector.Task = task;
                // These keys are exactly the ones OnDataReceived reads back through
                // TTResourceHelper, so renaming one here would make every reply fail its checks
                // and be dropped.
                resourceWorker.AddResource<string>("NetworkCardId", new TTManagedResourceImpl<string>(networkCardId));
                resourceWorker.AddResource<string>("MACAddress", new TTManagedResourceImpl<string>(macAddress));
                resourceWorker.AddResource<int>("RequestId", new TTManagedResourceImpl<int>(requestId));
                resourceWorker.AddResource<ITDCPNetworkConnector>("NetworkConnector", networkConnector);
                // The connector is started with its callback and task already assigned, and before
                // the request is sent, so the receive path is running when devices start
                // answering.
                networkConnector.Startup();
                // 向网络适配器绑定的网络发送扫描帧
                DCPFrame requestFrame = new DCPFrame();
                requestFrame.Sender.SetValue(macAddress);
                // Fixed receiver address for the broadcast scan request.
                requestFrame.Receiver.SetValue("01:0E:FC:00:00:00");
                requestFrame.Data.Header.FrameType = DCPFrameType.Broadcast.CreateValue() as DCPFrameType._DCPValue;
                requestFrame.Data.Header.FrameMark = DCPFrameMark.GetRequest.CreateValue() as DCPFrameMark._DCPValue;
                requestFrame.Data.Header.XID = DCPXID.DCPType.CreateValue(requestId) as DCPXID._DCPValue;
                // The data block carries the broadcast option with the scan child option and an
                // empty length value of its own.
                DCPDataBlock._DCPValue dataBlock = new DCPDataBlock._DCPValue();
                dataBlock.Header = new DCPDataHeader._DCPValue();
                dataBlock.Header.Option = DCPDataOption.Broadcast.CreateValue() as DCPDataOption._DCPValue;
                dataBlock.Header.ChildOption = DCPBroadcast.Scan.CreateValue();
                dataBlock.Header.DCPLength = new DCPLength._DCPValue();
                requestFrame.Data.Data = dataBlock;
                // The frame header length is read from the block only after the block's header
                // fields are filled in and the block is attached, so it measures the finished
                // block.
                requestFrame.Data.Header.DCPLength.DCPLength = dataBlock.Length;
                byte[] frameBytes = requestFrame.Bytes;
                networkConnector.Send(frameBytes);
            }
            log.Debug("扫描请求发送发成");
        }

        /// <summary>
        /// Returns deep copies of the collected controller entries, so callers can modify them
        /// without touching the shared list. Returns null rather than an empty array when no
        /// controller has been found.
        /// </summary>
        public JArray GetCPUList()
        {
            log.Debug("获取控制器设备列表...");
            JArray rs = null;
            lock (lockObj)
            {
                if (CPUList.Count > 0)
                {
                    rs = new JArray();
                    foreach (JToken cpu in CPUList)
                    {
                        JToken copy = cpu.DeepClone();
                        rs.Add(copy);
                    }
                }
            }
            log.Debug("获取完成");
            return rs != null && rs.Count > 0 ? rs : null;
        }

        /// <summary>
        /// Behaves like GetCPUList, with the same copying and the same null result when nothing was
        /// found, for the CI6 entries.
        /// </summary>
        public JArray GetSlaveDeviceList()
        {
            log.Debug("获取从站设备列表...");
            JArray rs = null;
            lock (lockObj)
            {
                if (SlaveDeviceList.Count > 0)
                {
                    rs = new JArray();
                    foreach (JToken device in SlaveDeviceList)
                    {
                        JToken copy = device.DeepClone(); ;
                        rs.Add(copy);
                    }
                }
            }
            log.Debug("获取完成");
            return rs != null && rs.Count > 0 ? rs : null;
        }

        /// <summary>
        /// Shuts down the task held in Task, then clears the three lists and sets them and the lock
        /// object to null, so the instance cannot be reused for scanning afterwards.
        /// </summary>
        public void Dispose()
        {
            ITTInstance task = Task as ITTInstance;
            if (task != null)
            {
                task.Shutdown();
                task = null;
            }
            
            if (SlaveDeviceList != null)
            {
                if (SlaveDeviceList.Count > 0)
                {
                    SlaveDeviceList.Clear();
                }
                SlaveDeviceList = null;
            }

            if (CPUList != null)
            {
                if (CPUList.Count > 0)
                {
                    CPUList.Clear();
                }
                CPUList = null;
            }

            if (DeviceSNList != null)
            {
                if (DeviceSNList.Count > 0)
                {
                    DeviceSNList.Clear();
                }
                DeviceSNList = null;
            }
            lockObj = null;
        }

        /// <summary>
        /// Callback from the network connector for each received frame. task is the scan's
        /// ITTInstance, and source is a JToken naming the adapter id and MAC the frame arrived on.
        /// Every failed check returns silently, so a rejected reply leaves only the first debug
        /// line in the log.
        /// </summary>
        private void OnDataReceived(
            object task, 
            object source, 
            byte[] dataBytes)
        {
            log.Debug("接收到数据...");
            JToken conn = source as JToken;
            if (conn == null)
            {
                return;
            }
            string networkCardId = conn.Value<string>("NetworkCardId");
            if (string.IsNullOrEmpty(networkCardId))
            {
                return;
            }
            string macAddress = conn.Value<string>("MACAddress");
            if (string.IsNullOrEmpty(macAddress))
            {
                return;
            }
            if (dataBytes == null)
            {
                return;
            }
            if (dataBytes.Length < 1)
            {
                return;
            }
            // A frame is accepted only if the connector's adapter id and MAC match the resources
            // stored by ScanDevice and RequestId is positive.
            ITTInstance instObj = task as ITTInstance;
            if (instObj == null)
            {
                return;
            }
            string taskNetworkCardId = TTResourceHelper.GetResource<string>(task, "NetworkCardId");
            if (string.IsNullOrEmpty(taskNetworkCardId))
            {
                return;
            }
            string taskMACAddress = TTResourceHelper.GetResource<string>(task, "MACAddress");
            if (string.IsNullOrEmpty(taskMACAddress))
            {
                return;
            }
            int requestId = TTResourceHelper.GetResource<int>(task, "RequestId");
            if (requestId <= 0)
            {
                return;
            }
            if (taskNetworkCardId != networkCardId)
            {
                return;
            }
            if (taskMACAddress != macAddress)
            {
                return;
            }
            // The bytes are parsed from offset 0 as a full protocol frame. Its receiver must be
            // this adapter's MAC, which discards traffic addressed to other hosts.
            DCPProtocolFrame._DCPValue protoFrame = new DCPProtocolFrame._DCPValue();
            protoFrame.CopyFrom(dataBytes, 0);
            DCPAddress._DCPValue receiver = protoFrame.Receiver;
            if (receiver == null)
            {
                return;
            }
            string receiverMac = null;
            receiver.GetValue(out receiverMac);
            if (taskMACAddress != receiverMac)
            {
                return;
            }
            DCPDataFrame._DCPValue dataFrame = protoFrame.Data;
            if (dataFrame == null)
            {
                return;
            }
            DCPFrameHeader._DCPValue dataFrameHeader = dataFrame.Header;
            if (dataFrameHeader == null)
            {
                return;
            }
            DCPXID._DCPValue responseXID = dataFrameHeader.XID;
            if (responseXID == null)
            {
                return;
            }
            int responseXIDValue = 0;
            responseXID.GetValue(out responseXIDValue);
            // An XID mismatch means the frame answers some other request, so it is ignored.
            if (requestId != responseXIDValue)
            {
                return;
            }
            DCPDataBlock._DCPValue dataBlock = dataFrame.Data;
            if (dataBlock == null)
            {
                return;
            }
            DCPDataHeader._DCPValue dataBlockHeader = dataBlock.Header;
            if (dataBlockHeader == null)
            {
                return;
            }
            DCPDataOption._DCPValue dataBlockOption = dataBlockHeader.Option;
            if (dataBlockOption == null)
            {
                return;
            }
            // Only responses carrying the broadcast option, the scan child option and a positive
            // DCP length go on to be decoded as a DCPScan.
            if (dataBlockOption != DCPDataOption.Broadcast)
            {
                return;
            }
            DCPValue dataBlockChildOption = dataBlockHeader.ChildOption as DCPValue;
            if (dataBlockChildOption == null)
            {
                return;
            }
            if (dataBlockChildOption != DCPBroadcast.Scan)
            {
                return;
            }
            DCPLength._DCPValue dataBlockLength = dataBlockHeader.DCPLength;
            if (dataBlockLength == null)
            {
                return;
            }
            int dataBlockLengthValue = dataBlockLength.DCPLength;
            if (dataBlockLengthValue < 1)
            {
                return;
            }
            DCPScan._DCPValue scan = dataBlock.Data as DCPScan._DCPValue;
            if (scan == null)
            {
                return;
            }
            // Every optional block below follows one rule: if the block is absent, the field keeps
            // its default. If the block is present but holds the wrong data type, the whole reply
            // is discarded. The same happens when device type, device name, software version or
            // hardware version is present but empty.
            string name = null;
            DCPDataBlock._DCPValue networkName = scan.NetworkName;
            if (networkName != null)
            {
                DCPString._DCPValue str = networkName.Data as DCPString._DCPValue;
                if (str == null)
                {
                    return;
                }
                name = str.String;
            }
            string mac = null;
            DCPDataBlock._DCPValue macBlock = scan.MAC;
            if (macBlock != null)
            {
                DCPAddress._DCPValue addr = macBlock.Data as DCPAddress._DCPValue;
                if (addr == null)
                {
                    return;
                }
                addr.GetValue(out mac);
            }
            string ip = null;
            string gw = null;
            string sm = null;
            DCPDataBlock._DCPValue ipBlock = scan.IP;
            if (ipBlock != null)
            {
                DCPIP._DCPValue ipAddress = ipBlock.Data as DCPIP._DCPValue;
                if (ipAddress == null)
                {
                    return;
                }

                DCPIPAddress._DCPValue ipValue = ipAddress.IPAddress;
                if (ipValue != null)
                {
                    ipValue.GetValue(out ip);
                }

                DCPIPAddress._DCPValue gwValue = ipAddress.Gateway;
                if (gwValue != null)
                {
                    gwValue.GetValue(out gw);
                }

                DCPIPAddress._DCPValue smValue = ipAddress.Subnet;
                if (smValue != null)
                {
                    smValue.GetValue(out sm);
                }
            }
            string deviceType = null;
            DCPDataBlock._DCPValue deviceTypeBlock = scan.DeviceType;
            if (deviceTypeBlock != null)
            {
                DCPString._DCPValue value = deviceTypeBlock.Data as DCPString._DCPValue;
                if (value == null)
                {
                    return;
                }
                deviceType = value.String;
                if (string.IsNullOrEmpty(deviceType))
                {
                    return;
                }
                // Only one trailing line feed is removed. A value ending in one line feed loses
                // it, while a value ending in two keeps one.
                if (deviceType.EndsWith("\n"))
                {
                    deviceType = deviceType.Substring(0, deviceType.Length - 1);
                }
            }
            string pnName = null;
            DCPDataBlock._DCPValue pnNameBlock = scan.DeviceName;
            if (pnNameBlock != null)
            {
                DCPString._DCPValue value = pnNameBlock.Data as DCPString._DCPValue;
                if (value == null)
                {
                    return;
                }
                string deviceName = value.String;
                // pnName keeps the raw name unless Punycode decoding below succeeds.
                pnName = deviceName;
                if (string.IsNullOrEmpty(deviceName))
                {
                    return;
                }
                
                // Names starting with xn-- are decoded from Punycode. On a decode failure the
                // error is logged and the raw name is kept, so the device is still recorded.
                if (deviceName.StartsWith("xn--"))
                {
                    try
                    {
                        pnName = Punycode.ToUnicode(deviceName);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "Punycode解码失败");
                    }
                }
            }
            string serialNumber = null;
            DCPDataBlock._DCPValue serialNumberBlock = scan.SerialNumber;
            if (serialNumberBlock != null)
            {
                DCPString._DCPValue value = serialNumberBlock.Data as DCPString._DCPValue;
                if (value == null)
                {
                    return;
                }
                serialNumber = value.String;
            }
            // A reply without a host block counts as a host, and one without a position block gets
            // position 0.
            bool isHost = true;
            DCPDataBlock._DCPValue hostBlock = scan.Host;
            if (hostBlock != null)
            {
                DCPHost._DCPValue value = hostBlock.Data as DCPHost._DCPValue;
                if (value == null)
                {
                    return;
                }
                isHost= value.IsHost;
            }
            int position = 0;
            DCPDataBlock._DCPValue positionBlock = scan.Position;
            if (positionBlock != null)
            {
                DCPPosition._DCPValue value = positionBlock.Data as DCPPosition._DCPValue;
                if (value == null)
                {
                    return;
                }
                position = value.Position;
            }
            string softwareVersion = null;
            DCPDataBlock._DCPValue softwareVersionBlock = scan.SoftwareVersion;
            if (softwareVersionBlock != null)
            {
                DCPString._DCPValue value = softwareVersionBlock.Data as DCPString._DCPValue;
                if (value == null)
                {
                    return;
                }
                softwareVersion = value.String;
                if (string.IsNullOrEmpty(softwareVersion))
                {
                    return;
                }
                if (softwareVersion.EndsWith("\n"))
                {
                    softwareVersion = softwareVersion.Substring(0, softwareVersion.Length - 1);
                }
            }
            string hardwareVersion = null;
            DCPDataBlock._DCPValue hardwareVersionBlock = scan.HardwareVersion;
            if (hardwareVersionBlock != null)
            {
                DCPString._DCPValue value = hardwareVersionBlock.Data as DCPString._DCPValue;
                if (value == null)
                {
                    return;
                }
                hardwareVersion = value.String;
                if (string.IsNullOrEmpty(hardwareVersion))
                {
                    return;
                }
                if (hardwareVersion.EndsWith("\n"))
                {
                    hardwareVersion = hardwareVersion.Substring(0, hardwareVersion.Length - 1);
                }
            }
            // Name and PNName both hold the decoded device name. MACAddress here is the device's
            // own MAC from the scan, not the adapter MAC used for matching.
            JToken deviceObj = new JObject();
            deviceObj["NetworkCardId"] = networkCardId;
            deviceObj["MACAddress"] = mac;
            deviceObj["RequestId"] = requestId;
            deviceObj["IPAddress"] = ip;
            deviceObj["SubNetMask"] = sm;
            deviceObj["Gateway"] = gw;
            deviceObj["DeviceType"] = deviceType;
            deviceObj["Name"]=pnName;
            deviceObj["PNName"] = pnName;
            deviceObj["SerialNumber"] = serialNumber;
            deviceObj["IsHost"] = isHost;
            deviceObj["Position"] = position;
            deviceObj["SoftwareVersion"] = softwareVersion;
            deviceObj["HardwareVersion"] = hardwareVersion;
            // The type prefix decides the list: PU6 goes to CPUList and CI6 goes to
            // SlaveDeviceList. Any other type, or a missing one, is decoded but not stored.
            if (deviceType != null && deviceType.StartsWith("PU6"))
            {
                lock (lockObj)
                {
                    // Entries with no serial number bypass de-duplication, so each repeated reply
                    // from such a device adds another entry. A serial already seen blocks later
                    // replies.
                    if (string.IsNullOrEmpty(serialNumber))
                    {
                        CPUList.Add(deviceObj);
                    }
                    else
                    {
                        if (!DeviceSNList.Contains(serialNumber))
                        {
                            CPUList.Add(deviceObj);
                            DeviceSNList.Add(serialNumber);
                        }
                    }   
                }
            }
            else if (deviceType != null && deviceType.StartsWith("CI6"))
            {
                lock (lockObj)
                {
                    if (string.IsNullOrEmpty(serialNumber))
                    {
                        SlaveDeviceList.Add(deviceObj);
                    }
                    else
                    {
                        // DeviceSNList is shared by both lists, so a serial recorded under either
                        // kind keeps later replies with that serial out of both lists.
                        if (!DeviceSNList.Contains(serialNumber))
                        {
                            SlaveDeviceList.Add(deviceObj);
                            DeviceSNList.Add(serialNumber);
                        }
                    }
                }
            }
            log.Debug("数据处理完成");
        }

    }
}

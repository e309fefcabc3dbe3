/*
 * Scans for devices on one network card and collects the replies into a CPU list and a slave list,
 * which callers read as copies. ScanDevice shuts down the instance held in Task, if there is one,
 * and clears the lists and the seen serial numbers. It then builds a task instance with a timeout
 * checker, a main worker, a singleton worker and, in UI mode, a UI worker, and under the task lock
 * registers the connector and request resources and broadcasts one scan request. OnDataReceived
 * accepts replies that match the card, method and id, filters them by role and type, and appends
 * them under lockObj. GetCPUList and GetSlaveDeviceList return deep copies, or null when a list is
 * empty.
 */
using NLog;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// 设备扫描器实现类
    /// </summary>
    [AppUIAttribute(Name = "DeviceScanner", Type = typeof(IDeviceScanner))]
    public class DeviceScannerImpl : IDeviceScanner
    {
        #region 成员变量

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 线程锁对象 
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// CPU列表
        /// </summary>
        private List<JToken> CPUList = new List<JToken>();
        /// <summary>
        /// 从站设备列表
        /// </summary>
        private List<JToken> SlaveDeviceList = new List<JToken>();

        /// <summary>
        /// Holds the serial numbers already accepted in this scan; both lists share it, so a serial
        /// seen once is not added again to either list.
        /// </summary>
        private List<string> DeviceSNList = new List<string>();

        #endregion

        #region IDeviceScanner接口实现

        /// <summary>
        /// 设备任务注入类
        /// </summary>
        private object __Task;
        /// <summary>
        /// 设备任务
        /// </summary>
        public object Task
        {
            // ScanDevice reads this value at its start and, when it holds an ITTInstance, shuts
            // that instance down before starting a new scan.
            set
            {
                __Task = value;
            }
            get
            {
                return __Task;
            }
        }

        /// <summary>
        /// 扫描设备
        /// </summary>
        /// <param name="param">参数:扫描参数</param>
        public void ScanDevice(JToken param)
        {
            log.Debug("扫描设备...");

            ITTInstance previousTask = this.Task as ITTInstance;
            if(previousTask != null)
            {
                previousTask.Shutdown();
            }

            // The previous scan's results are cleared under lockObj, the same lock that the
            // getters and the callback use for these lists.
            lock(lockObj)
            {
                CPUList.Clear();
                SlaveDeviceList.Clear();
                DeviceSNList.Clear();
            }

            string NetworkCardId = param.Value<string>("NetworkCardId");
            // ShowUI selects the timeout setup: with a UI, BackWait is on with BackTotal 30 and
            // FrontTotal 5; without one, a single Total of 30 is used. IsError is false in both
            // cases.
            bool ShowUI = param.Value<bool>("ShowUI");

            //新建任务容器
            ITTInstance tInstance = new TTInstanceImpl();
            //新建任务超时检测器
            ITTTimeoutChecker tChecker = new TTTimeoutCheckerImpl{ Enable = true, IsError = false };
            //新建用户交互工作器(如果窗体模式)
            if (ShowUI == true)
            {
                // The UI worker builds a DeviceScanPage through OnCreateUI; the page itself is not
                // constructed here.
                ITTUIWorker tUIWorker = new TTUIWorkerImpl();
                tUIWorker.OnCreateUI = () => new DeviceScanPage();
                tInstance.AddObject(tUIWorker);

                tChecker.BackWait = true;
                tChecker.BackTotal = 30;
                tChecker.FrontTotal = 5;
            }
            else
            {
                tChecker.BackWait = false;
                tChecker.Total = 30; //扫描设备等待30秒
            }
            tInstance.AddObject(tChecker);
            //新建任务主工作器
            ITTMainWorker tMain = new TTMainWorkerImpl();
            tInstance.AddObject(tMain);
            //新建任务单例工作器
            ITTSingletonWorker tSingleton = new TTSingletonWorkerImpl();
            tSingleton.Singleton = this;
            tInstance.AddObject(tSingleton);
            //启动任务容器线程
            tInstance.Run();
            //获取任务锁对象
            object task_lock = TTLockHelper.GetTaskLock(tInstance);
            // Without a lock object nothing can be registered, so the started instance is shut
            // down and the scan ends without sending anything.
            if(task_lock == null)
            {
                tInstance.Shutdown();
                return;
            }
            //请求远程任务进行扫描
            lock (task_lock)
            {
                //获取资源工作器
                ITTResourceWorker tResourceWorker = null;
                //添加网络连接资源
                tInstance.TryGetObject("ResourceWorker", out tResourceWorker);
                // A missing resource worker also shuts the instance down before returning.
                if(tResourceWorker == null)
                {
                    tInstance.Shutdown();
                    return;
                }

                // The remote address is the IPv4 broadcast address, so the request goes out as a
                // broadcast on that card's network rather than to a single device.
                INetworkConnector Connector = new NetworkConnectorImpl { NetworkCardId = NetworkCardId, RemoteIPAddressString = "255.255.255.255" };
                Connector.OnDataReceived = OnDataReceived;
                Connector.Task = tInstance;

                tResourceWorker.AddResource<INetworkConnector>("NetworkConnector", Connector);
                //添加扫描网卡ID
                tResourceWorker.AddResource<TTManagedResourceImpl<String>>("NetworkCardId", new TTManagedResourceImpl<String>(NetworkCardId));

                string method = "sytavik.event.property.scan";
                // Each scan gets a new request id, so replies to an earlier scan fail the id check
                // in the callback.
                string requestId = RemoteTaskConstClass.GenerateRequestId();

                tResourceWorker.AddResource<TTManagedResourceImpl<String>>("RequestMethod", new TTManagedResourceImpl<String>(method));
                tResourceWorker.AddResource<TTManagedResourceImpl<String>>("RequestId", new TTManagedResourceImpl<String>(requestId));

                //启动网络连接器
                Connector.Startup();

                //发送扫描数据
                string timestamp = RemoteTaskConstClass.GenerateTimestamp();
                JToken jmessage = new JObject();

                jmessage["id"] = requestId;
                jmessage["method"] = method;
                jmessage["time"] = timestamp;

                // The message is sent while task_lock is held, so replies that arrive meanwhile
                // wait in the callback until the lock is released.
                byte[] txbytes = RemoteTaskConstClass.ToByteArray(jmessage);
                Connector.Send(txbytes);
            }
            // ScanDevice returns without waiting; OnDataReceived collects the replies and callers
            // read them later through the getters.
            log.Debug("扫描请求发送发成");
        }

        /// <summary>
        /// 获取CPU列表
        /// </summary>
        /// <returns>CPU列表</returns>
        public JArray GetCPUList()
        {
            JArray list = null;
            lock (lockObj)
            {
                // Each stored token is deep-cloned, so callers can change the returned array
                // without touching CPUList.
                if(CPUList.Count > 0)
                {
                    list = new JArray();
                    foreach(JToken t1 in CPUList)
                    {
                        JToken t2 = t1.DeepClone();
                        list.Add(t2);
                    }
                }
            }

            // A scan that found no CPU yields null, never an empty JArray.
            if(list != null && list.Count > 0)
            {
                return list;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 获取从站设备列表
        /// </summary>
        /// <returns>从站设备列表</returns>
        public JArray GetSlaveDeviceList()
        {
            JArray list = null;
            lock (lockObj)
            {
                if (SlaveDeviceList.Count > 0)
                {
                    list = new JArray();
                    foreach (JToken t1 in SlaveDeviceList)
                    {
                        JToken t2 = t1.DeepClone();
                        list.Add(t2);
                    }
                }
            }

            // This follows the same rule as GetCPUList: it returns copies, or null when nothing
            // was found.
            if (list != null && list.Count > 0)
            {
                return list;
            }
            else
            {
                return null;
            }
        }

        #endregion

        #region 网卡数据包回调函数

        /// <summary>
        /// 网卡数据包回调函数
        /// </summary>
        /// <param name="task">任务实例对象</param>
        /// <param name="source">数据来源</param>
        /// <param name="dataBytes">接收数据字节</param>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            log.Debug("接收到数据...");
            // Each guard returns silently, which drops packets that lack a task instance, peer
            // info, resource worker or lock object.
            ITTInstance tInstance = task as ITTInstance;
            if (tInstance == null)
            {
                return;
            }

            JToken peerinfo = source as JToken;
            if(peerinfo == null)
            {
                return;
            }

            ITTResourceWorker tResourceWorker = null;
            tInstance.TryGetObject("ResourceWorker", out tResourceWorker);
            if (tResourceWorker == null)
            {
                return;
            }

            object task_lock = TTLockHelper.GetTaskLock(tInstance);
            if (task_lock == null)
            {
                return;
            }

            // The task lock handles one reply at a time and holds replies back until ScanDevice
            // has finished registering resources and sending.
            lock(task_lock)
            {
                string jstring = null;

                bool ret = RemoteTaskConstClass.TryGetJson(dataBytes, out jstring);
                if (ret == true)
                {
                    if(string.IsNullOrEmpty(jstring))
                    {
                        return;
                    }

                    JToken data = JObject.Parse(jstring);
                    if (data == null)
                    {
                        return;
                    }

                    // The card, method and id stored by ScanDevice filter out replies from other
                    // cards and from other or earlier requests.
                    string NetworkCardId = tResourceWorker.GetResource<string>("NetworkCardId");
                    string RequestMethod = tResourceWorker.GetResource<string>("RequestMethod");
                    string RequestId = tResourceWorker.GetResource<string>("RequestId");

                    string peer_NetworkCardId = peerinfo.Value<string>("NetworkCardId");
                    string peer_IPAddress = peerinfo.Value<string>("IPAddress");
                    string method = data.Value<string>("method");
                    string id = data.Value<string>("id");

                    if (peer_NetworkCardId != NetworkCardId)
                    {
                        return;
                    }

                    if (method != RequestMethod)
                    {
                        return;
                    }

                    if(id != RequestId)
                    {
                        return;
                    }

                    // A reply missing params or properties is dropped, and no task status is
                    // changed here.
                    JToken param = data["params"];
                    if (param == null)
                    {
                        return;
                    }

                    JToken prop = param["properties"];
                    if (prop == null)
                    {
                        return;
                    }

                    string pnName = prop.Value<string>("name");

                    // The display name joins the device name with the sender's IP and, for CI7 or
                    // CM7 types, the slave_id; for example, io1 from a peer at IP x with slave_id
                    // 3 becomes io1(x)(3).
                    string name = pnName + "(" + peer_IPAddress + ")";
                    string devType = prop.Value<string>("type");
                    string slaveId = prop.Value<string>("slave_id");
                    string snCode = prop.Value<string>("sn");
                    if (devType != null && (devType.StartsWith("CI7") || devType.StartsWith("CM7")))
                    {
                        name = name + "(" + slaveId + ")";
                    }

                    // Only a redumode above zero passes, and this check runs before the type
                    // filter.
                    int role = prop.Value<int>("redumode");
                    if (role <= 0)
                    {
                        //不能选择冗余模式下的备机
                        return;
                    }

                    if (string.IsNullOrEmpty(devType))
                    {
                        return;
                    }
                    // Only PU7, CI7 and CM7 types pass; a missing or empty type and all other
                    // types are dropped.
                    if (!devType.StartsWith("PU7") && !devType.StartsWith("CI7") && !devType.StartsWith("CM7"))
                    {
                        //有些网络设备不允许作为可扫描设备
                        return;
                    }

                    // CPUName and PNName both carry the raw device name, while Name carries the
                    // display name built above.
                    JToken result = new JObject();
                    result["NetworkCardId"] = peer_NetworkCardId;
                    result["RequestId"] = id;
                    result["IPAddress"] = peer_IPAddress;
                    result["DeviceType"] = devType;
                    result["CPUName"] = pnName;
                    result["Name"] = name;
                    result["PNName"] = pnName;

                    //加入列表
                    if (devType.StartsWith("PU"))
                    {
                        //CPU
                        lock (lockObj)
                        {
                            // With a serial number, a device is added only on its first reply in
                            // this scan; without one it is added on every reply, so repeated
                            // replies can appear more than once.
                            if(snCode != null && snCode.Length > 0)
                            {
                                if(!DeviceSNList.Contains(snCode))
                                {
                                    CPUList.Add(result);
                                    DeviceSNList.Add(snCode);
                                }
                            }
                            else
                            {
                                CPUList.Add(result);
                            }
                        }
                    }
                    else if (devType.StartsWith("CI") || devType.StartsWith("CM"))
                    {
                        //IO or SO
                        lock (lockObj)
                        {
                            // Slave devices follow the same serial-number rule and share
                            // DeviceSNList with the CPUs.
                            if (snCode != null && snCode.Length > 0)
                            {
                                if(!DeviceSNList.Contains(snCode))
                                {
                                    SlaveDeviceList.Add(result);
                                    DeviceSNList.Add(snCode);
                                }
                            }
                            else
                            {
                                SlaveDeviceList.Add(result);
                            }
                        }
                    }
                    else
                    {
                        //Drop other devices
                    }
                }
            }
        }

        #endregion
    }
}

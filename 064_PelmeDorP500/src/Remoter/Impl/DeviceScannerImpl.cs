/*
 * Broadcasts a property-scan request on a chosen network card and collects the devices that reply
 * into two cached lists, controllers and slaves, which callers read as deep copies. ScanDevice
 * disposes any previous task and clears the caches. It then builds a task from a timeout checker,
 * an optional scan page, a main worker and a singleton worker, runs it, and registers a network
 * connector together with the card id, request method and request id as task resources. Replies
 * arrive in OnDataReceived, which reads those same resources back and accepts only answers to the
 * current request. The task lock orders setup and reply handling, while lockObj guards the lists
 * that the getters share.
 */
using System.Collections.Generic;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace PelmeDor.P500.Remoter.Impl
{
    /// <summary>
    /// 设备扫描器，用于发送扫描局域网络下的设备的请求，并接收远程设备发送过来的设备信息。
    /// 与此同时，该组件中缓存了最近一次的扫描数据。
    /// </summary>
    [AppUI(Name = "DeviceScanner", Type = typeof(IDeviceScanner))]
    public class DeviceScannerImpl : IDeviceScanner
    {
        /// <summary>
        /// Guards ControllerDeviceList, SlaveDeviceList and DeviceSNList. Every read and write of
        /// these lists in this class happens inside a lock on this object.
        /// </summary>
        private object lockObj = new object();
        
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 控制器设备列表，由于'接收线程'填充，用户调用获取函数获取。
        /// </summary>
        private List<JToken> ControllerDeviceList = new List<JToken>();

        /// <summary>
        /// 从设备设备列表，由于'接收线程'填充，用户调用获取函数获取。
        /// </summary>
        private List<JToken> SlaveDeviceList = new List<JToken>();

        /// <summary>
        /// 这里之所以需要，是为了避免某个设备接收到多次新的Scan请求，用于判断是否为新的Scan请求。
        /// refer:#189
        /// </summary>
        private List<string> DeviceSNList = new List<string>();

        /// <summary>
        /// 扫描任务
        /// </summary>
        private object Task = null;

        /// <summary>
        /// 外部用于触发扫描行为
        /// </summary>
        /// <param name="param">{ NetworkCardId, ShowUI }</param>
        public void ScanDevice(JToken param)
        {
            // Starting a scan replaces the previous one: the old task is disposed and the caches
            // are emptied, so the lists start empty for the new request.
            if (Task != null)
            {
                ITTInstance taskInstance = Task as ITTInstance;
                if (taskInstance != null)
                {
                    taskInstance.Dispose();
                }
                Task = null;

                lock(lockObj)
                {
                    ControllerDeviceList.Clear();
                    SlaveDeviceList.Clear();
                    DeviceSNList.Clear();
                }
            }

            // NetworkCardId serves two purposes: it is the card the connector uses, and it is the
            // value that every reply's source must match.
            string networkCardId = param.Value<string>("NetworkCardId");
            bool showUI = param.Value<bool>("ShowUI");

            /*
             * Step0.初始化任务
             * 将新的任务实例化组织起来，作为一个完整的任务执行。
             */
            ITTInstance task = new TTInstanceImpl();
            ITTTimeoutChecker timeOut = new TTTimeoutCheckerImpl();
            timeOut.Enable = true;
            timeOut.IsError = false;

            // 创建UI工作者
            if (showUI)
            {
                // Only the UI case sets BackWait together with separate back and front totals. The
                // case without UI relies on Total alone.
                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                uiWorker.OnCreateUI = () => new DeviceScanPage();
                task.AddObject(uiWorker);
                timeOut.BackWait = true;
                timeOut.BackTotal = 30;         // 后台扫描30秒
                timeOut.FrontTotal = 5;         // 前台扫描5秒
            }
            else
            {
                timeOut.BackWait = false;
                timeOut.Total = 30;                 // 30秒后超时
            }
            task.AddObject(timeOut);

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            task.AddObject(mainWorker);

            // 建立单实例实例化对象
            ITTSingletonWorker sWorker = new TTSingletonWorkerImpl();
            // The singleton worker receives this scanner instance itself, not a new one.
            sWorker.Singleton = this;
            task.AddObject(sWorker);

            // 任务启动
            task.Run();
            // Task is assigned after Run, so the next ScanDevice call is the one that disposes
            // this task.
            Task = task;

            // Resources are registered under the task lock, which is the same lock OnDataReceived
            // takes. As a result, a reply is handled only after the connector and all match keys
            // below are in place.
            object thelock = TTLockHelper.GetTaskLock(task);
            if (thelock == null)
            {
                // 任务已经销毁了
                task.Shutdown();
            }
            else
            {
                lock (thelock)
                {
                    ITTResourceWorker resourceWorker = null;
                    // This method does not add the resource worker; it only looks it up by name.
                    // If the task provides none, the scan stops immediately.
                    task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
                    // 资源操作者不存在
                    if (resourceWorker == null)
                    {
                        task.Shutdown();
                    }
                    else
                    {
                        // 5.3.创建一个网络中的链路
                        INetworkConnector connector = new NetworkConnectorImpl();
                        connector.NetworkCardId = networkCardId;
                        // The request goes to the limited broadcast address, so any device on the
                        // card's local segment can answer.
                        connector.RemoteIPAddressString = "255.255.255.255";
                        connector.OnDataReceived = OnDataReceived;
                        connector.Task = task;
                        resourceWorker.AddResource<INetworkConnector>("NetworkConnector", connector);
                        // OnDataReceived reads these resources back. NetworkCardId, RequestMethod
                        // and RequestId are the three keys each reply is checked against.
                        resourceWorker.AddResource<TTManagedResourceImpl<string>>("NetworkCardId", new TTManagedResourceImpl<string>(networkCardId));

                        // 获取请求方法名称
                        string requestMethod = "sytavik.event.property.scan";

                        // 发送请求，填充 id字段，作为和任何返回消息的匹配位
                        string requestId = RemoteTaskConstClass.GenerateRequestId();
                        resourceWorker.AddResource<TTManagedResourceImpl<string>>("RequestMethod", new TTManagedResourceImpl<string>(requestMethod));
                        resourceWorker.AddResource<TTManagedResourceImpl<string>>("RequestId", new TTManagedResourceImpl<string>(requestId));

                        // 5.5.启动网卡线程
                        // 启动网络接收线程
                        connector.Startup();

                        // 5.6.构建一个扫描请求，填充消息头
                        string timestamp = RemoteTaskConstClass.GenerateTimestamp();
                        // Startup has already run before Send, so the receive path is in place
                        // when replies come back. The request carries id, method and time, and
                        // replies must echo the id.
                        JToken jobj = new JObject();
                        jobj["id"] = requestId;
                        jobj["method"] = requestMethod;
                        jobj["time"] = timestamp;
                        byte[] requestBytes = RemoteTaskConstClass.ToByteArray(jobj);
                        connector.Send(requestBytes);
                    }
                }
            }

            // This line is logged on every path, including the ones that shut the task down
            // without sending anything.
            log.Debug("扫描请求发送发成");
        }

        /// <summary>
        /// Each cached controller entry is deep-cloned under lockObj, so callers can change the
        /// result without touching the cache. An empty cache returns null rather than an empty
        /// array.
        /// </summary>
        public JArray GetControllerDeviceList()
        {
            JArray result = null;
            lock(lockObj)
            {
                if (ControllerDeviceList.Count > 0)
                {
                    result = new JArray();
                    foreach (JToken obj in ControllerDeviceList)
                    {
                        JToken newObj = obj.DeepClone();
                        result.Add(newObj);
                    }
                }
            }

            if (result != null && result.Count > 0)
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Works like GetControllerDeviceList, but on the slave list, and likewise returns null
        /// when nothing has been found.
        /// </summary>
        public JArray GetSlaveDeviceList()
        {
            JArray result = null;
            lock (lockObj)
            {
                if (SlaveDeviceList.Count > 0)
                {
                    result = new JArray();
                    foreach (JToken obj in SlaveDeviceList)
                    {
                        JToken newObj = obj.DeepClone();
                        result.Add(newObj);
                    }
                }
            }

            if (result != null && result.Count > 0)
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// task is cast to ITTInstance and source to JToken, and a packet that fails either cast is
        /// dropped without notice. source is expected to hold the NetworkCardId and IPAddress the
        /// packet came from.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            // 已经释放任务空间了
            ITTInstance _task = task as ITTInstance;
            if (_task == null) { return; }

            // 消息源为链路时
            JToken material = source as JToken;
            if (material == null)
            {
                // 如果不是链路消息
                return;
            }

            // 尝试获取资源操作员
            ITTResourceWorker resourceWorker = null;
            _task.TryGetObject<ITTResourceWorker>("ResourceWorker", out resourceWorker);
            // 资源操作员对象创建失败
            if (resourceWorker == null) { return; }

            object thelock = TTLockHelper.GetTaskLock(_task);
            // 任务已经销毁了
            if (thelock == null) { return; }

            // The whole reply is processed under the task lock, so replies are handled one at a
            // time.
            lock (thelock)
            {
                // 解码出Json格式字符串
                string Json = null;
                if (!RemoteTaskConstClass.TryGetJson(dataBytes, out Json))
                {
                    // 变成Json数据格式错误，不是完整的Json数据
                    return;
                }

                // 空数据为Ping信号
                if (string.IsNullOrEmpty(Json))
                {
                    return;
                }

                // 解析到Json数据时
                JToken remoteJObj = JObject.Parse(Json);
                if (remoteJObj == null)
                {
                    // 变成Json数据格式错误，不是完整的Json数据
                    return;
                }

                // 获取匹配本机信息
                // 检查网卡ID
                string requestNetworkCardId = resourceWorker.GetResource<string>("NetworkCardId");
                // 检查请求方法
                string requestMethod = resourceWorker.GetResource<string>("RequestMethod");
                // 检查请求ID
                string requestId = resourceWorker.GetResource<string>("RequestId");

                // 获取来源信息
                string networkCardId = material.Value<string>("NetworkCardId");
                // A reply is accepted only if it arrived on the same card, names the same method
                // and echoes the same id as the request. A field missing on one side while set on
                // the other causes the reply to be dropped.
                string iPAddress = material.Value<string>("IPAddress");

                // 获取返回信息
                string remoteMethod = remoteJObj.Value<string>("method");
                string remoteId = remoteJObj.Value<string>("id");

                // 检查远端网卡是否和请求网卡匹配
                if (networkCardId != requestNetworkCardId) { return; }
                // 远端返回方法和请求方法不匹配
                if (remoteMethod != requestMethod) { return; }
                // 远端返回消息ID和请求ID不匹配
                if (remoteId != requestId) { return; }

                // 解析返回数据
                JToken paramsObj = remoteJObj["params"];
                if (paramsObj == null)
                {
                    return;
                }

                JToken propertyData = paramsObj["properties"];
                if (propertyData == null)
                {
                    return;
                }

                // 获取设备名称
                string deviceName = propertyData.Value<string>("name");
                // As an example, name "X" received from IPAddress A becomes "X(A)". If the type
                // starts with CI5 and slave_id is 2, it becomes "X(A)(2)".
                deviceName = $"{deviceName}({iPAddress})";

                // 判断是否为主机或从机
                string deviceTypeKey = propertyData.Value<string>("type");

                // 是否为从机
                string slaveId = propertyData.Value<string>("slave_id");
                // 串号
                string deviceSN = propertyData.Value<string>("sn");
                // 时 注：只有从机才包括slave_id
                if (deviceTypeKey != null && deviceTypeKey.StartsWith("CI5"))
                {
                    deviceName = $"{deviceName}({slaveId})";
                }

                // 判断是否是冗余或非冗余, 非冗余时会推送多模块地信息，重复填充列表
                // refer:#189
                int redumode = propertyData.Value<int>("redumode");
                // Only replies whose redumode is above zero are recorded, and they must also have
                // a non-empty type. A redumode of zero or below adds nothing to either list.
                if (redumode > 0)
                {
                    if (string.IsNullOrEmpty(deviceTypeKey))
                    {
                        return;
                    }

                    // Types starting with PU5 go to the controller list and types starting with
                    // CI5 go to the slave list; all other types are ignored. Each entry records
                    // the card, request id, IP, type and display name.
                    if (deviceTypeKey.StartsWith("PU5") || deviceTypeKey.StartsWith("CI5"))
                    {
                        JToken sourceObj = new JObject();
                        sourceObj["NetworkCardId"] = networkCardId;
                        sourceObj["RequestId"] = remoteId;
                        sourceObj["IPAddress"] = iPAddress;
                        sourceObj["DeviceType"] = deviceTypeKey;
                        sourceObj["Name"] = deviceName;

                        // 加入到控制器设备列表
                        if (deviceTypeKey.StartsWith("PU"))
                        {
                            lock (lockObj)
                            {
                                // DeviceSNList is shared by the controller and slave branches, so
                                // a known sn is skipped in both lists until the next ScanDevice
                                // clears it. A reply without an sn is always appended, so such a
                                // device can appear more than once.
                                if (deviceSN != null && deviceSN.Length > 0)
                                {
                                    if (!DeviceSNList.Contains(deviceSN))
                                    {
                                        ControllerDeviceList.Add(sourceObj);
                                        DeviceSNList.Add(deviceSN);
                                    }
                                }
                                else
                                {
                                    ControllerDeviceList.Add(sourceObj);
                                }
                            }
                        }
                        else if (deviceTypeKey.StartsWith("CI"))
                        {
                            lock (lockObj)
                            {
                                if (deviceSN != null && deviceSN.Length > 0)
                                {
                                    if (!DeviceSNList.Contains(deviceSN))
                                    {
                                        SlaveDeviceList.Add(sourceObj);
                                        DeviceSNList.Add(deviceSN);
                                    }
                                }
                                else
                                {
                                    SlaveDeviceList.Add(sourceObj);
                                }
                            }
                        }
                        else
                        {
                            // 另外的设备
                        }
                    }
                }
            }
        }
    }
}

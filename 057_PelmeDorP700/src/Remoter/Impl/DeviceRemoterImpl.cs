/*
 * Queries one device at a given IP address over a chosen network card and returns a JSON
 * description of it. GetDevice builds a task instance with an enabled timeout checker and a main
 * worker and runs it. Under the task lock it registers a network connector along with the card id,
 * request method and request id as resources, then sends a single scan request. It then waits
 * outside the lock on an AutoResetEvent shared with the main worker and returns the worker's
 * TaskResult. The connector calls OnDataReceived, which accepts only a reply matching the stored
 * card, method and id, stores the result and sets the task status to Stop.
 */
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading;
using TorvoLin.Common.TATK;

namespace PelmeDor.P700.Remoter.Impl
{
    /// <summary>
    /// 设备远程处理器实现类
    /// </summary>
    [AppServiceAttribute(Names = new string[] { "DeviceRemoter" }, Types = new Type[] { typeof(IDeviceRemoter) })]
    public class DeviceRemoterImpl : IDeviceRemoter
    {
        #region 成员变量

        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region IDeviceRemoter接口实现

        /// <summary>
        /// 获取设备实例对象
        /// </summary>
        /// <param name="param">参数:设备实例参数</param>
        /// <returns>设备实例对象</returns>
        public JToken GetDevice(JToken param)
        {
            // Null is returned when the task lock or resource worker is missing, or when no reply
            // has set TaskResult.
            JToken ret = null;

            // Both values come from the caller's JSON: the card id is later compared with the card
            // reported for each reply, and the IP address aims the connector at one device.
            string NetworkCardId = param.Value<string>("NetworkCardId");
            string IPAddress = param.Value<string>("IPAddress");

            //新建任务容器
            ITTInstance tInstance = new TTInstanceImpl();
            //新建任务超时检测器
            ITTTimeoutChecker tChecker = new TTTimeoutCheckerImpl{ Enable = true, IsError = true, BackWait =  false, Total = 30 };
            // The checker is added enabled, so the wait below is bounded by this checker's
            // 30-second total.
            tInstance.AddObject(tChecker);
            //新建任务主工作器
            ITTMainWorker tMain = new TTMainWorkerImpl();
            tInstance.AddObject(tMain);
            //启动任务容器线程
            tInstance.Run();
            //获取任务锁对象
            object task_lock = TTLockHelper.GetTaskLock(tInstance);
            // Without a lock object no resources are registered, so the instance that was just
            // started is shut down and null is returned.
            if (task_lock == null)
            {
                tInstance.Shutdown();
                return null;
            }
            //请求远程任务进行扫描
            AutoResetEvent are = null;
            // The callback takes this same lock, so a reply that arrives during setup and sending
            // waits until the resources are registered and the lock is released.
            lock (task_lock)
            {
                //获取资源工作器
                ITTResourceWorker tResourceWorker = null;
                //添加网络连接资源
                tInstance.TryGetObject("ResourceWorker", out tResourceWorker);
                if (tResourceWorker == null)
                {
                    tInstance.UpdateStatus("Error");
                    return null;
                }

                // Task is set to this instance; OnDataReceived casts its task argument to
                // ITTInstance and reads the workers and resources registered on it.
                INetworkConnector Connector = new NetworkConnectorImpl { NetworkCardId = NetworkCardId, RemoteIPAddressString = IPAddress };
                Connector.OnDataReceived = OnDataReceived;
                Connector.Task = tInstance;

                tResourceWorker.AddResource<INetworkConnector>("NetworkConnector", Connector);
                //添加扫描网卡ID
                tResourceWorker.AddResource<TTManagedResourceImpl<String>>("NetworkCardId", new TTManagedResourceImpl<String>(NetworkCardId));

                string method = "sytavik.event.property.scan";
                // A new request id on each call lets the callback ignore replies to other
                // requests; the method and id are stored as resources and also sent in the
                // message.
                string requestId = RemoteTaskConstClass.GenerateRequestId();

                tResourceWorker.AddResource<TTManagedResourceImpl<String>>("RequestMethod", new TTManagedResourceImpl<String>(method));
                tResourceWorker.AddResource<TTManagedResourceImpl<String>>("RequestId", new TTManagedResourceImpl<String>(requestId));

                //启动网络连接器
                Connector.Startup();

                // The event is created unsignaled and shared with the main worker through ARE; the
                // WaitOne below returns only after the event is set.
                are = new AutoResetEvent(false);
                tMain.ARE = are;

                //发送扫描数据
                string timestamp = RemoteTaskConstClass.GenerateTimestamp();
                JToken jmessage = new JObject();

                jmessage["id"] = requestId;
                jmessage["method"] = method;
                jmessage["time"] = timestamp;

                // The request is a JSON object with id, method and time, converted to bytes by
                // RemoteTaskConstClass and sent once.
                byte[] txbytes = RemoteTaskConstClass.ToByteArray(jmessage);
                Connector.Send(txbytes);

                //请求成功
                ret = tMain.TaskResult as JToken;
            }

            //等待远程任务扫描完成并且提供远程任务执行结果
            if (are != null)
            {
                // The wait happens outside the lock; waiting inside it would stop the callback
                // from entering to store TaskResult.
                are.WaitOne();
                are.Dispose();
                // TaskResult is read again here because the read inside the lock runs right after
                // sending, before the callback, which needs the same lock, can store a reply.
                ret = tMain.TaskResult as JToken;
            }

            return ret;
        }

        #endregion

        #region 网卡数据接收回调函数

        /// <summary>
        /// 网卡数据接收回调函数
        /// </summary>
        /// <param name="task">任务实例对象</param>
        /// <param name="source">数据来源</param>
        /// <param name="dataBytes">接收数据字节</param>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            // Each guard returns quietly, so a packet that cannot be tied to a live task is
            // dropped and the task status is left unchanged.
            if(task == null)
            {
                return;
            }

            ITTInstance tInstance = task as ITTInstance;
            if(tInstance == null)
            {
                return;
            }

            object task_lock = TTLockHelper.GetTaskLock(tInstance);
            if(task_lock == null)
            {
                return;
            }

            ITTMainWorker tMain = null;
            tInstance.TryGetObject("MainWorker", out tMain);
            if(tMain == null)
            {
                return;
            }

            ITTResourceWorker tResourceWorker = null;
            tInstance.TryGetObject("ResourceWorker", out tResourceWorker);
            if(tResourceWorker == null) {
                return;
            }

            // The source must be a JSON object that carries the sender's NetworkCardId and
            // IPAddress.
            JToken peerinfo = source as JToken;
            if(peerinfo == null)
            {
                return;
            }

            // The lock is held while parsing and storing, so this part runs only after GetDevice
            // has registered its resources and released the lock.
            lock(task_lock)
            {
                string jstring = null;

                bool ret = RemoteTaskConstClass.TryGetJson(dataBytes, out jstring);
                if(ret == true)
                {
                    if(string.IsNullOrEmpty(jstring))
                    {
                        return;
                    }

                    JToken data = JObject.Parse(jstring);
                    if(data == null)
                    {
                        return;
                    }

                    // The request details are read back from the resources that GetDevice
                    // registered, so only the reply to this call's request passes the three checks
                    // below.
                    string NetworkCardId = tResourceWorker.GetResource<string>("NetworkCardId");
                    string RequestId = tResourceWorker.GetResource<string>("RequestId");
                    string RequestMethod = tResourceWorker.GetResource<string>("RequestMethod");

                    string peer_NetworkCardId = peerinfo.Value<string>("NetworkCardId");
                    string peer_IPAddress = peerinfo.Value<string>("IPAddress");
                    string method = data.Value<string>("method");
                    string id = data.Value<string>("id");

                    // A reply seen on another card, or with another method or id, is dropped and
                    // the status is left as it was.
                    if(peer_NetworkCardId != NetworkCardId)
                    {
                        return;
                    }

                    if(method != RequestMethod)
                    {
                        return;
                    }

                    if(id != RequestId)
                    {
                        return;
                    }

                    // A matching reply without params or properties still ends the task with
                    // status Stop but sets no TaskResult.
                    JToken param = data["params"];
                    if(param == null)
                    {
                        tInstance.UpdateStatus("Stop");
                        return;
                    }

                    JToken prop = param["properties"];
                    if (prop == null)
                    {
                        tInstance.UpdateStatus("Stop");
                        return;
                    }

                    string name = prop.Value<string>("name");
                    // The sender's IP is appended to the device name; for example, name io1 from a
                    // peer at IP x gives io1(x).
                    name = name + "(" + peer_IPAddress + ")";
                    string devType = prop.Value<string>("type");
                    int role = prop.Value<int>("redumode");

                    JToken result = new JObject();
                    result["NetworkCardId"] = peer_NetworkCardId;
                    result["RequestId"] = id;
                    result["IPAddress"] = peer_IPAddress;
                    result["DeviceType"] = devType;
                    result["Name"] = name;
                    // IsHost is true for any redumode above zero; zero or a negative value gives
                    // false.
                    result["IsHost"] = role > 0;

                    // The result is stored before the status changes to Stop, so it is already in
                    // place when the task stops.
                    tMain.TaskResult = result;

                    tInstance.UpdateStatus("Stop");
                }
            }
        }

        #endregion
    }
}

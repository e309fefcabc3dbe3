/*
 * Runs one network device scan. Scan builds a runtime holding a timeout checker, a main worker, a
 * singleton worker and a debugger. Under the runtime's task lock it registers a network connector,
 * a request id and a method name as resources, starts the connector and sends one JSON request as
 * UTF-8 bytes. Replies reach OnDataReceived through the connector's callback; each one is parsed
 * by the TDI manager, kept only if its RequestId matches the id sent, formatted by the TDD
 * manager, stamped with the sender's card and address, and added to the engine. Shutdown and
 * Dispose both stop the runtime held in Task.
 */
using System;
using System.Windows.Forms;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using NLog;
using Newtonsoft.Json.Linq;

using ValriNia.Framework.Impl;

using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019.Remoter.Impl
{
    [AppConfigAttribute(Name = "ScanDeviceRemoter", Type = typeof(IScanDeviceRemoter))]
    public class ScanDeviceRemoterImpl : IScanDeviceRemoter, ITTSingleton, IDisposable
    {
        #region 资源
        /// <summary>
        /// (核心组件-TDIFM)
        /// </summary>
        [AppResourceAttribute("TDIFactoryManager")]
        public ITDIFactoryManager TDIFManager;

        /// <summary>
        /// (核心组件-TDDFM)
        /// </summary>
        [AppResourceAttribute("TDDFactoryManager")]
        public ITDDFactoryManager TDDFManager;

        /// <summary>
        /// (核心组件-Engine)
        /// </summary>
        [AppResourceAttribute("AppEngine")]
        public ITAppEngine AppEngine;
        #endregion

        #region 任务
        /// <summary>
        /// Holds the runtime that Shutdown and Dispose stop. Scan never assigns it, so they only
        /// act once something else has stored an ITTInstance here.
        /// </summary>
        private object __Task = null;
        public object Task
        {
            get
            {
                return this.__Task;
            }
            set
            {
                this.__Task = value;
            }
        }

        /// <summary>
        /// A null or empty param does nothing. Otherwise param is the network card id that the
        /// connector sends on.
        /// </summary>
        public void Scan(string param)
        {
            if (string.IsNullOrEmpty(param))
            {
            }
            else
            {
                #region 运行时
                //a.生成运行时
                ITTInstance rt = new TTInstanceImpl();

                ITTTimeoutChecker timeoutChecker = new TTTimeoutCheckerImpl();
                timeoutChecker.Enable = true;
                timeoutChecker.IsError = true;
                timeoutChecker.BackWait = false;
                timeoutChecker.Total = 30;       // 等待时间30秒
                rt.AddObject(timeoutChecker);

                //b.生成主要工作人
                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                rt.AddObject(mainWorker);

                //c.生成单例组件
                ITTSingletonWorker singletonWorker = new TTSingletonWorkerImpl();
                singletonWorker.Singleton = this;
                rt.AddObject(singletonWorker);

                //d.生成测试器
                ITTDebugger tryDebugger = new TTDebuggerImpl();
                tryDebugger.TaskName = "TUDP2019DeviceScanner";
                rt.AddObject(tryDebugger);

                // Run comes after every object has been added, and the task lock is only asked for
                // after Run.
                rt.Run();
                #endregion

                object taskLock = TTLockHelper.GetTaskLock(rt);

                // With no lock, the scan ends here and the runtime is shut down before any
                // connector exists.
                if (taskLock == null)
                {
                    //终止本次任务
                    rt.Shutdown();
                }
                else
                {
                    // Resources are added and the request is sent while this lock is held.
                    lock (taskLock)
                    {
                        //3.当运行时处于初始化时
                        bool isError = true;

                        #region 选择出标准的系统装备
                        //资源工作者
                        ITTResourceWorker resourceWorker = null;
                        // If the runtime has no ResourceWorker, nothing is sent and isError stays
                        // true, so the runtime is marked Error below.
                        rt.TryGetObject<ITTResourceWorker>("ResourceWorker",
                            out resourceWorker);
                        #endregion

                        if (resourceWorker == null)
                        {
                        }
                        else
                        {
                            //e.生成网络连接器
                            INetworkConnector networkConnector = new NetworkConnectorImpl();
                            networkConnector.NetworkCardId = param;
                            networkConnector.RemoteIPAddressString = "255.255.255.255";
                            // OnDataReceived looks up RequestId in the runtime it receives as its
                            // task argument, which is why the connector is given rt.
                            networkConnector.OnDataReceived = this.OnDataReceived;
                            networkConnector.Task = rt;
                            resourceWorker.AddResource<INetworkConnector>("RemoteConnector", networkConnector);
                            #region 创建远程任务
                            string requestId = RemoteTaskConstClass.GenerateRequestId();
                            string requestMethod = "sytavik.event.property.scan";
                            // RequestId is stored in the runtime so that OnDataReceived can match
                            // replies against it.
                            resourceWorker.AddResource<string>("RequestId", new TTManagedResourceImpl<string>(requestId));
                            resourceWorker.AddResource<string>("RequestMethod", new TTManagedResourceImpl<string>(requestMethod));
                            #endregion

                            //启动连接器
                            networkConnector.Startup();

                            #region 发送消息
                            //9.发包
                            string requestTime = RemoteTaskConstClass.GenerateTimestamp();
                            JToken remoteTaskDataObject = new JObject();
                            // 请求ID
                            remoteTaskDataObject["id"] = requestId;
                            // 请求方法
                            remoteTaskDataObject["method"] = requestMethod;
                            // 请求时间
                            remoteTaskDataObject["time"] = requestTime;

                            string remoteTaskDataJson = remoteTaskDataObject.ToString();
                            // ToString serializes the id, method and time object with indentation,
                            // and the whole text goes out as UTF-8 bytes in one Send.
                            byte[] remoteTaskDataBuffer = System.Text.Encoding.UTF8.GetBytes(remoteTaskDataJson);
                            networkConnector.Send(remoteTaskDataBuffer);
                            #endregion

                            //11.将isError设置成false - 任务由连接器后台执行
                            isError = false;
                        }

                        //修改会话状态
                        if (isError)
                        {
                            //加载失败时,自动停止运行时
                            rt.UpdateStatus("Error");
                        }
                    }
                }
            }
        }

        public void Shutdown()
        {
            // Shutdown and Dispose do the same thing. If Task holds an ITTInstance it is shut
            // down; otherwise nothing happens.
            ITTInstance rt = (this.__Task as ITTInstance);
            if (rt == null)
            {
            }
            else
            {
                rt.Shutdown();
            }
        }

        public void Dispose()
        {
            ITTInstance rt = (this.__Task as ITTInstance);
            if (rt == null)
            {
            }
            else
            {
                rt.Shutdown();
            }
        }

        /// <summary>
        /// Cheap checks come first. Task, data, stored id and source are all checked before the TDI
        /// manager parses anything, and any failed check drops the packet silently.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            ITTInstance rt = (task as ITTInstance);
            if (rt == null)
            {
                return;
            }

            if (data == null)
            {
                return;
            }

            if (data.Length < 1)
            {
                return;
            }

            //(核心组件-TLSS)
            string requestId = TTResourceHelper.GetResource<string>(rt, "RequestId");
            if (string.IsNullOrEmpty(requestId))
            {
                return;
            }

            // source has to be a JToken, because NetworkCardId and IPAddress are read from it at
            // the end.
            JToken dataObject = source as JToken;
            if (dataObject == null)
            {
                return;
            }

            // The Network and TUDP2019 strings match the ScanType and ScanProtocol that the
            // factories in this protocol report.
            JToken deviceObject = this.TDIFManager.TryParse("Network",
                "TUDP2019", data);

            if (deviceObject == null)
            {
                return;
            }
            
            log.Debug("[Source: " + source + "][Data: " + deviceObject + "]");

            string deviceId = deviceObject.Value<string>("RequestId");
            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }

            // Drops replies to any other request. If this scan sent id A and a reply parses to
            // RequestId B, the reply is ignored.
            if (deviceId != requestId)
            {
                return;
            }

            JToken slaveDeviceObject = this.TDDFManager.TryFormat(deviceObject);
            if (slaveDeviceObject == null)
            {
                return;
            }

            string networkCardId = dataObject.Value<string>("NetworkCardId");
            string sourceIPAddress = dataObject.Value<string>("IPAddress");

            // The card id is written as both ScanInterface and NetworkCardId. IPAddress is the
            // sender address, under the same key the IP address sorters in this protocol compare.
            slaveDeviceObject["ScanInterface"] = networkCardId;
            slaveDeviceObject["NetworkCardId"] = networkCardId;
            slaveDeviceObject["IPAddress"] = sourceIPAddress;

            // Only a reply that passed every check above reaches the engine.
            this.AppEngine.AddTDD(slaveDeviceObject);
        }
        #endregion

        #region 日志
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion
    }
}

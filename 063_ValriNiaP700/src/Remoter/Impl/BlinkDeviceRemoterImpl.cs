/*
 * Sends a blink request to one networked device and logs the device's reply. BlinkDevice reads the
 * card id, address and blink time from the JSON parameter. It builds a task instance with a UI
 * page, a timeout checker and a main worker, and stores the connector, card id, request id and
 * method name as main-worker resources. It then runs the task, starts the connector and sends one
 * JSON request. OnDataReceived is wired into the connector and reads those resources back to match
 * the reply before it logs success or the error code.
 */
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using ValriNia.P700.XML;

namespace ValriNia.P700.Remoter.Impl
{
    [AppService(Name = "BlinkDeviceRemoter", Type = typeof(IBlinkDeviceRemoter))]
    public class BlinkDeviceRemoterImpl : IBlinkDeviceRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns as soon as the request is sent, and the outcome reaches only the log, through
        /// OnDataReceived. With Newtonsoft's Value&lt;T&gt;, a missing key reads as null for the
        /// strings and 0 for BlinkTime.
        /// </summary>
        public void BlinkDevice(JToken param)
        {
            #region 解包

            string networkCardId = param.Value<string>("NetworkCardId");

            string ipAddress = param.Value<string>("IPAddress");

            int blinkTime = param.Value<int>("BlinkTime");

            #endregion 解包

            #region 任务实例

            ITTInstance taskInstance = new TTInstanceImpl();

            #endregion 任务实例

            #region 界面工

            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                Enable = true,
                OnCreateUI = () => new BlinkDeviceRemoteTaskPage(),
            };
            taskInstance.UIWorker = uiWorker;

            #endregion 界面工

            #region 判定工

            ITTTimeoutCheckWorker timeoutCheckWorker = new TTTimeoutCheckWorkerImpl()
            {
                Enable = true,
                IsError = false,
                BackWait = false,
                Total = 3,
            };
            taskInstance.TimeoutCheckWorker = timeoutCheckWorker;

            #endregion 判定工

            #region 主工

            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.MainWorker = mainWorker;

            #endregion 主工

            #region 网络连接器

            INetworkConnector networkConnector = new NetworkConnectorImpl()
            {
                NetworkCardId = networkCardId,

                RemoteIPAddressString = ipAddress,

                OnDataReceived = OnDataReceived,

                Task = taskInstance,
            };
            networkConnector.RenderUI();

            #endregion 网络连接器

            #region 资源初始化

            // These resources are the only state OnDataReceived has for matching replies, so the
            // key strings here and there must stay identical.
            mainWorker.AddResource("NetworkConnector", networkConnector);

            // Generated once per call; a reply counts only if its "id" echoes this value exactly.
            string requestId = RemoteTaskConstClass.GenerateRequestId();

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();

            string requestMethod = "sytavik.event.set.link";

            mainWorker.AddResource("NetworkCardId", networkCardId);

            mainWorker.AddResource("RequestId", requestId);

            mainWorker.AddResource("RequestMethod", requestMethod);

            #endregion 资源初始化

            #region 运行任务

            // The task runs and the connector starts before the request goes out, so a reply to it
            // has a running task and a started connector to arrive through.
            taskInstance.Run();

            networkConnector.Startup();

            // The request body has the shape {"id": requestId, "method": "sytavik.event.set.link",
            // "time": timestamp, "link_time": blinkTime}.
            JToken json = new JObject();

            json["id"] = requestId;

            json["method"] = requestMethod;

            json["time"] = timestamp;

            json["link_time"] = blinkTime;

            byte[] data = RemoteTaskConstClass.ToByteArray(json);

            networkConnector.Send(data);
            
            #endregion 运行任务
        }

        /// <summary>
        /// task is the instance set on the connector, source is a JSON object carrying the
        /// receiving NetworkCardId, and data is the raw payload. Every failed precondition or
        /// mismatch returns without logging, so replies meant for other cards, methods or requests
        /// are silently ignored.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            #region 前置条件

            if (task == null)
            {
                return;
            }

            ITTInstance taskInstance = task as ITTInstance;

            if (taskInstance == null)
            {
                return;
            }

            ITTMainWorker mainWorker = taskInstance.MainWorker;

            if (mainWorker == null)
            {
                return;
            }

            JToken json = source as JToken;

            if (json == null)
            {
                return;
            }

            object taskLock = mainWorker.TaskLock;

            if (taskLock == null)
            {
                return;
            }

            #endregion 前置条件

            #region 任务处理

            // Holding the main worker's TaskLock keeps this handling from running at the same time
            // as other code that locks the same object.
            lock (taskLock)
            {
                string jsonString = null;

                if (!RemoteTaskConstClass.TryGetJson(data, out jsonString))
                {
                    return;
                }

                if (string.IsNullOrEmpty(jsonString))
                {
                    return;
                }

                // Parse throws if the text is not a JSON object, and that exception leaves this
                // method.
                JToken jsonResult = JObject.Parse(jsonString);

                if (jsonResult == null)
                {
                    return;
                }

                string networkCardId = mainWorker.GetResource("NetworkCardId") as string;

                string requestId = mainWorker.GetResource("RequestId") as string;

                string requestMethod = mainWorker.GetResource("RequestMethod") as string;

                string packNetworkCardId = json.Value<string>("NetworkCardId");

                string packMethod = jsonResult.Value<string>("method");

                string packRequestId = jsonResult.Value<string>("id");

                int packCode = jsonResult.Value<int>("code");

                // The card id comes from the connector's source object, while the method and id
                // come from the reply body. All three must match the stored resources.
                if (packNetworkCardId != networkCardId)
                {
                    return;
                }

                if (packMethod != requestMethod)
                {
                    return;
                }

                if (packRequestId != requestId)
                {
                    return;
                }

                // Code 0 is logged as success and any other value is logged as an error with the
                // number, for example "错误码：5". The task status is left unchanged either way.
                if (packCode == 0)
                {
                    if (log != null)
                    {
                        log.Debug("设备闪烁成功");
                    }
                }
                else
                {
                    if (log != null)
                    {
                        log.Error("设备闪烁失败：错误码：" + packCode);
                    }
                }
            }

            #endregion 任务处理
        }
    }
}

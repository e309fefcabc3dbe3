/*
 * Sends an activation code to one networked device and reports a failed or missing reply to the
 * user. ActiveDevice builds a task instance with a UI page, a timeout checker bound to OnTimeout
 * and a main worker. It stores the connector, card id, request id and method name as resources,
 * then runs the task, starts the connector and sends the request. OnDataReceived matches the reply
 * against those resources, logs the result code, shows an error box on failure and stops the task.
 * OnTimeout only shows a timeout message. Both dialogs are translated through LanguageHelper and
 * queued through GUIStack.RootGUI, so those two fields must be set before a reply or a timeout is
 * handled.
 */
using Mimevan.Tools;
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter.Impl
{
    /// <summary>
    /// 设备激活远程服务实现
    /// </summary>
    [AppService(Name = "DeviceActivationRemoter", Type = typeof(IDeviceActivationRemoter))]
    public class DeviceActivationRemoterImpl : IDeviceActivationRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 多国语言转换器
        /// </summary>
        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        /// <summary>
        /// GUI栈
        /// </summary>
        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// 激活设备
        /// </summary>
        /// <param name="param">工作参数JSON</param>
        public void ActiveDevice(JToken param)
        {
            #region 解包

            // Missing keys read as null here, and those nulls are copied into the connector and
            // the request body without any check.
            string networkCardId = param.Value<string>("NetworkCardId");

            string ipAddress = param.Value<string>("IPAddress");

            string activationCode = param.Value<string>("ActivationCode");

            #endregion 解包

            #region 任务实例

            ITTInstance taskInstance = new TTInstanceImpl();

            #endregion 任务实例

            #region 界面工

            ITTUIWorker uiWorker = new TTUIWorkerImpl()
            {
                Enable = true,
                OnCreateUI = () => new DeviceActivationRemoteTaskPage(),
            };
            taskInstance.UIWorker = uiWorker;

            #endregion 界面工

            #region 判定工

            // Unlike the blink request, this checker has IsError set and a callback, so OnTimeout
            // can tell the user when no answer arrives.
            ITTTimeoutCheckWorker timeoutCheckWorker = new TTTimeoutCheckWorkerImpl()
            {
                Enable = true,
                IsError = true,
                BackWait = false,
                Total = 12,
                OnTimeout = OnTimeout,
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

            // The keys stored here are read back by name in OnDataReceived, so renaming one side
            // breaks reply matching.
            mainWorker.AddResource("NetworkConnector", networkConnector);

            string requestId = RemoteTaskConstClass.GenerateRequestId();

            string timestamp = RemoteTaskConstClass.GenerateTimestamp();

            string requestMethod = "sytavik.event.set.activation";

            mainWorker.AddResource("NetworkCardId", networkCardId);

            mainWorker.AddResource("RequestId", requestId);

            mainWorker.AddResource("RequestMethod", requestMethod);

            #endregion 资源初始化

            #region 运行任务

            // The task runs and the connector starts before the request is sent, so the reply has
            // a running task and a started connector to come back through.
            taskInstance.Run();

            networkConnector.Startup();

            JToken json = new JObject();

            json["id"] = requestId;

            json["method"] = requestMethod;

            json["time"] = timestamp;

            // The activation code goes out as a string under "code", while the reply's "code" is
            // read back as an integer result.
            json["code"] = activationCode;

            byte[] data = RemoteTaskConstClass.ToByteArray(json);

            networkConnector.Send(data);

            #endregion 运行任务
        }

        /// <summary>
        /// 当数据接收时
        /// </summary>
        /// <param name="task">任务实例</param>
        /// <param name="source">源头对象</param>
        /// <param name="data">数据</param>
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

            ITTUIWorker uiWorker = taskInstance.UIWorker;

            if (uiWorker == null)
            {
                return;
            }

            // The task UI is needed as the owner of the error dialog. If it is not a Form, even a
            // matching reply is dropped here, before the status is set to Stop.
            Form form = uiWorker.TaskUI as Form;

            if (form == null)
            {
                return;
            }

            object taskLock = mainWorker.TaskLock;

            if (taskLock == null)
            {
                return;
            }

            JToken json = source as JToken;

            if (json == null)
            {
                return;
            }

            #endregion 前置条件

            #region 任务处理

            // Serialises reply handling with any other code that locks the main worker's TaskLock.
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

                // Parse throws on text that is not a JSON object, and that exception leaves this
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
                // come from the reply. A mismatch on any of the three leaves the task running.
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

                // Zero means activation succeeded. Any other code, for example 3, is logged as
                // "错误码：3", and the user sees a generic failure message without the number.
                if (packCode == 0)
                {
                    if (log != null)
                    {
                        log.Debug("设备激活成功");
                    }
                }
                else
                {
                    if (log != null)
                    {
                        log.Error("设备激活失败：错误码：" + packCode);
                    }

                    // Both texts are translated here, on the receiving thread, before the dialog
                    // is queued.
                    string title = LanguageHelper.Translate("${P700.MessageType.Error}");

                    string message = LanguageHelper.Translate("${P700.Device.ActivationFailed}");

                    // BeginInvoke queues the dialog on RootGUI and returns at once, so the lock is
                    // released without waiting for the user to close the box.
                    GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
                    {
                        MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    });
                }

                // Reached after every matching reply, success or failure, so exactly one answer
                // ends the task.
                mainWorker.Status = TaskStatusEnum.Stop;
            }

            #endregion 任务处理
        }

        /// <summary>
        /// 当超时时
        /// </summary>
        /// <param name="task">任务实例</param>
        public void OnTimeout(object task)
        {
            #region 前置处理

            // Invoked by the timeout checker. It only shows a message and does not change the task
            // status or send anything.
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

            ITTUIWorker uiWorker = taskInstance.UIWorker;

            if (uiWorker == null)
            {
                return;
            }

            Form form = uiWorker.TaskUI as Form;

            if (form == null)
            {
                return;
            }

            #endregion 前置处理
            
            string title = LanguageHelper.Translate("${P700.MessageType.Error}");

            string message = LanguageHelper.Translate("${P700.Device.ActivationTimeout}");

            // The dialog is owned by the task's form but queued through RootGUI, as in the failure
            // path of OnDataReceived.
            GUIStack.RootGUI.BeginInvoke((MethodInvoker)delegate ()
            {
                MessageBox.Show(form, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            });
        }
    }
}

/*
 * Sends one JSON command to a device through a network connector and ends the task once the
 * matching reply is seen. Send builds the task, stores the card id, request id and method as
 * main-worker resources, starts everything and then sends the stamped command. OnDataReceived
 * reads those resources back to pick this request's reply out of all incoming data. The subclasses
 * differ only in method name, page, command fields and error translation key.
 */
using System;
using System.Windows.Forms;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Common.TATK;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;

namespace ValriNia.P500.Remoter.Impl
{
    /// <summary>
    /// One command to the device (id, method, time and the command's own fields), as the reboot and reset
    /// remoters send theirs: a waiting page until the device answers with the same id and method, an error
    /// box when it answers with a code other than 0.
    /// </summary>
    public abstract class CommandRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource("LanguageHelper")]
        public TorvoLin.ILanguageHelper LanguageHelper;

        [AppResource("GUIStack")]
        public TorvoLin.IGUIStack GUIStack;

        /// <summary>
        /// The command object is changed in place: id, method and time are written after the
        /// caller's fields, so a caller field under one of those keys is lost.
        /// </summary>
        protected void Send(JToken param, string requestMethod, Func<object> onCreateUI, JToken command, string errorKey)
        {
            // The card id goes both to the connector and into the resources, where OnDataReceived
            // compares it with the reply's source.
            string networkCardId = param.Value<string>("NetworkCardId");

            ITTInstance taskInstance = new TTInstanceImpl();
            taskInstance.UIWorker = new TTUIWorkerImpl() { Enable = true, OnCreateUI = onCreateUI };
            taskInstance.TimeoutCheckWorker = new TTTimeoutCheckWorkerImpl() { Enable = true, IsError = false, BackWait = false, Total = 5 };
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            taskInstance.MainWorker = mainWorker;

            INetworkConnector connector = new NetworkConnectorImpl()
            {
                NetworkCardId = networkCardId,
                RemoteIPAddressString = param.Value<string>("IPAddress"),
                OnDataReceived = (task, source, data) => OnDataReceived(task, source, data, errorKey),
                Task = taskInstance,
            };

            string requestId = RemoteTaskConstClass.GenerateRequestId();
            // These four keys are the ones OnDataReceived looks up; renaming one here but not
            // there makes every reply be ignored.
            mainWorker.AddResource("NetworkConnector", connector);
            mainWorker.AddResource("NetworkCardId", networkCardId);
            mainWorker.AddResource("RequestId", requestId);
            mainWorker.AddResource("RequestMethod", requestMethod);

            // Task and connector are started before the command is sent, so the page and the reply
            // handler exist before any answer comes back.
            taskInstance.Run();
            connector.Startup();

            command["id"] = requestId;
            command["method"] = requestMethod;
            command["time"] = RemoteTaskConstClass.GenerateTimestamp();
            connector.Send(RemoteTaskConstClass.ToByteArray(command));
        }

        private void OnDataReceived(object task, object source, byte[] data, string errorKey)
        {
            ITTMainWorker mainWorker = (task as ITTInstance)?.MainWorker;
            JToken info = source as JToken;
            string json;
            // Data for another task, a source that is not a JToken, or bytes TryGetJson rejects
            // are dropped and the task keeps running.
            if (mainWorker == null || info == null || !RemoteTaskConstClass.TryGetJson(data, out json)) return;

            JToken reply = JObject.Parse(json);
            // A reply counts only when card id, request id and method all match; any mismatch
            // returns early and leaves the task running.
            if (info.Value<string>("NetworkCardId") != mainWorker.GetResource("NetworkCardId") as string) return;
            if (reply.Value<string>("id") != mainWorker.GetResource("RequestId") as string) return;
            if (reply.Value<string>("method") != mainWorker.GetResource("RequestMethod") as string) return;

            // A reply without a code reads as 0 and is treated as success.
            int code = reply.Value<int>("code");
            if (code != 0)
            {
                log.Error("设备执行命令失败: Method: " + reply.Value<string>("method") + ", 错误码: " + code);
                string title = LanguageHelper.Translate("${P500.MessageType.Error}");
                string message = LanguageHelper.Translate(errorKey);
                // BeginInvoke on the root form shows the box without this handler waiting for the
                // user to close it.
                GUIStack.RootGUI.BeginInvoke(new MethodInvoker(() =>
                {
                    MessageBox.Show(GUIStack.Peek(), message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }));
            }
            // Reached on success and on error alike, so any matching reply ends the task.
            mainWorker.Status = TaskStatusEnum.Stop;
        }
    }

    /// <summary>闪烁设备</summary>
    [AppService(Name = "BlinkDeviceRemoter", Type = typeof(IBlinkDeviceRemoter))]
    public class BlinkDeviceRemoterImpl : CommandRemoter, IBlinkDeviceRemoter
    {
        public void BlinkDevice(JToken param)
        {
            // An empty command, so the device receives only id, method and time.
            Send(param, "sytavik.event.set.link", () => new BlinkDeviceRemoteTaskPage(), new JObject(), "${P500.BlinkDeviceError}");
        }
    }

    /// <summary>激活设备</summary>
    [AppService(Name = "DeviceActivationRemoter", Type = typeof(IDeviceActivationRemoter))]
    public class DeviceActivationRemoterImpl : CommandRemoter, IDeviceActivationRemoter
    {
        public void ActiveDevice(JToken param)
        {
            JToken command = new JObject();
            // A missing ActivationCode is sent as a null code.
            command["code"] = param.Value<string>("ActivationCode");
            Send(param, "sytavik.event.set.activation", () => new DeviceActivationRemoteTaskPage(), command, "${P500.Device.ActivationFailed}");
        }
    }

    /// <summary>激活设备VPN</summary>
    [AppService(Name = "VPNActivationRemoter", Type = typeof(IVPNActivationRemoter))]
    public class VPNActivationRemoterImpl : CommandRemoter, IVPNActivationRemoter
    {
        public void ActiveVPN(JToken param)
        {
            JToken command = new JObject();
            command["code"] = param.Value<string>("ActivationCode");
            Send(param, "sytavik.event.set.vpn", () => new VPNActivationRemoteTaskPage(), command, "${P500.VPN.ActivationFailed}");
        }
    }
}

/*
 * Sends one restart request to a device and handles its reply. RestartDevice starts a task whose
 * timeout worker has Total set to 5, registers the connector, card id, request id and method, then
 * sends the request and returns at once. OnDataReceived matches the reply against those resources,
 * logs the result code and sets status 3. The outcome reaches only the log, never the caller.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using System.Windows.Forms;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter.Impl
{
    [AppService(Name = @"RebootDeviceRemoter", Type = typeof(IRebootDeviceRemoter))]
    public class RebootDeviceRemoterImpl : IRebootDeviceRemoter
    {
        private static ILogger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Nothing here waits for the reply or resends the request; there is no retry counter as in
        /// the get-device flow.
        /// </summary>
        public void RestartDevice(JToken param)
        {
            var networkCardId = param.Value<string>(@"NetworkCardId");
            var ipAddress = param.Value<string>(@"IPAddress");

            var task = new TTInstanceImpl();
            var ui = new TTUIWorkerImpl();
            ui.Enable = true;
            ui.OnCreateUI = () => new RebootDeviceRemoteTaskPage();
            task.UIWorker = ui;

            var timeout = new TTTimeoutCheckWorkerImpl();
            timeout.Enable = true;
            timeout.IsError = false;
            timeout.BackWait = false;
            timeout.Total = 5;
            task.TimeoutCheckWorker = timeout;

            var main = new TTMainWorkerImpl();
            
            var conn = new NetworkConnectorImpl();
            conn.NetworkCardId = networkCardId;
            conn.RemoteIPAddressString = ipAddress;
            conn.OnDataReceived = OnDataReceived;
            conn.Task = task;
            conn.RenderUI();
            main.AddResource(@"NetworkConnector", conn);

            var requestId = RemoteTaskConstClass.GenerateRequestId();
            var requestMethod = @"sytavik.event.set.restart";
            // The timestamp is taken before Run and Startup, so it records when the task was
            // built, not the moment of sending.
            var timestamp = RemoteTaskConstClass.GenerateTimestamp();
            main.AddResource(@"NetworkCardId", networkCardId);
            main.AddResource(@"RequestId", requestId);
            main.AddResource(@"RequestMethod", requestMethod);
            // The main worker is attached only after its resources are in place, and before Run.
            task.MainWorker = main;

            task.Run();
            conn.Startup();

            JToken json = new JObject();
            json[@"id"] = requestId;
            json[@"method"] = requestMethod;
            json[@"time"] = timestamp;
            // The request is the JToken's ToString output, which Json.NET formats indented by
            // default, encoded as UTF-8 rather than through RemoteTaskConstClass.ToByteArray.
            var text = json.ToString();
            var data = Encoding.UTF8.GetBytes(text);
            conn.Send(data);
        }

        /// <summary>
        /// source must be a JToken carrying NetworkCardId. Failed guards drop the packet silently,
        /// and JObject.Parse throws inside the lock if the text is not a JSON object.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task is not ITTInstance _task)
                return;

            if (_task.MainWorker is not ITTMainWorker _main)
                return;

            if (_task.UIWorker is not ITTUIWorker _ui)
                return;

            if (_ui.TaskUI is not Form _form)
                return;

            var taskLock = _main.TaskLock;
            if (taskLock is null)
                return;

            var param = source as JToken;
            if (param is not JToken)
                return;

            lock (taskLock)
            {
                string tmp = default;
                if (!RemoteTaskConstClass.TryGetJson(dataBytes, out tmp))
                    return;

                if (string.IsNullOrEmpty(tmp))
                    return;

                var result = JObject.Parse(tmp);
                if (result is not JToken)
                    return;

                var networkCardId = _main.GetResource(@"NetworkCardId") as string;
                var requestId = _main.GetResource(@"RequestId") as string;
                var requestMethod = _main.GetResource(@"RequestMethod") as string;

                var respNetworkCardId = param.Value<string>(@"NetworkCardId");
                var respRequestMethod = result.Value<string>(@"method");
                var respRequestId = result.Value<string>(@"id");
                var respCode = result.Value<int>(@"code");

                // A reply for another card, another method or an older request id is ignored and
                // leaves the status unchanged.
                if (respNetworkCardId != networkCardId)
                    return;

                if (respRequestMethod != requestMethod)
                    return;

                if (respRequestId != requestId)
                    return;

                // Code 0 counts as success; any other code is logged with its value, and status 3
                // is set in both cases.
                if (respCode == 0)
                {
                    log.Debug(@"设备重启成功");
                }
                else
                {
                    log.Error(@"设备重启失败：错误码：" + respCode);
                }
                _main.Status = 3;
            }
        }
    }
}

/*
 * Sends a restart command to one device over a chosen network card and logs the device's reply.
 * RestartDevice builds a task with a UI page and a timeout worker, stores the request identity as
 * main-worker resources, starts the connector, sends the command and returns without waiting.
 * OnDataReceived accepts only a JSON reply matching the stored card, id and method, logs success
 * or the error code, and stops the task.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using ValriNia.Common.TATK;
using INetworkConnector = TorvoLin.Common.TATK.INetworkConnector;
using NetworkConnectorImpl = TorvoLin.Common.TATK.NetworkConnectorImpl;
using ValriNia.P500.XML;

namespace ValriNia.P500.Remoter.Impl
{
    [AppService(Name = "RebootDeviceRemoter", Type = typeof(IRebootDeviceRemoter))]
    public class RebootDeviceRemoterImpl : IRebootDeviceRemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 重启设备
        /// </summary>
        /// <param name="param"></param>
        public void RestartDevice(JToken param)
        {
            var networkCardId = param.Value<string>("NetworkCardId");
            var ipaddress = param.Value<string>("IPAddress");

            var ti = new TTInstanceImpl();

            ITTUIWorker tu = new TTUIWorkerImpl();
            tu.Enable = true;
            tu.OnCreateUI = () =>
            {
                return new RebootDeviceRemoteTaskPage();
            };

            ti.UIWorker = tu;

            // With Total 5 this worker alone bounds the wait for a reply; nothing in this class
            // resends the command.
            ITTTimeoutCheckWorker tc = new TTTimeoutCheckWorkerImpl();
            tc.Enable = true;
            tc.IsError = false;
            tc.BackWait = false;
            tc.Total = 5;   //超时控制时间

            ti.TimeoutCheckWorker = tc;

            ITTMainWorker tm = new TTMainWorkerImpl();

            var nc = new NetworkConnectorImpl();
            nc.NetworkCardId = networkCardId;  // 强制指定需要使用的网卡
            nc.RemoteIPAddressString = ipaddress;

            nc.OnDataReceived = OnDataReceived;
            nc.Task = ti;


            // The connector is stored so the task owns it; the reply handler reads only the
            // identity resources below.
            tm.AddResource("NetworkConnector", nc);


            var requestID = RemoteTaskConstClass.GenerateRequestId();
            var requestMethod = "sytavik.event.set.restart";
            var time = RemoteTaskConstClass.GenerateTimestamp();

            tm.AddResource("NetworkCardId", networkCardId);
            tm.AddResource("RequestId", requestID);
            tm.AddResource("RequestMethod", requestMethod);

            ti.MainWorker = tm;

            // The task runs and the connector starts before the send, so a fast reply already
            // finds its resources in place.
            ti.Run();

            nc.Startup();


            JToken Data = new JObject();
            Data["id"] = requestID;
            Data["method"] = requestMethod;
            Data["time"] = time;
            string json = Data.ToString();
            // The message is encoded directly as UTF-8 JSON text, not through
            // RemoteTaskConstClass.ToByteArray.
            var buffer = Encoding.UTF8.GetBytes(json);
            nc.Send(buffer);
        }
        /// <summary>
        /// Direct cast: a task of another type throws InvalidCastException instead of reaching
        /// Outbound. A reply with a different card, id or method is ignored and leaves the task
        /// running; a matching reply stops it whatever its code.
        /// </summary>
        void OnDataReceived(object task, object source, byte[] dataBytes)
        {
            if (task == null) goto Outbound;
            ITTInstance baseTask = (ITTInstance)task;
            if (baseTask == null) goto Outbound;

            ITTMainWorker mainWorker = baseTask.MainWorker;
            if (mainWorker == null) goto Outbound;

            var networkCardId = mainWorker.GetResource("NetworkCardId") as string;
            var requestId = mainWorker.GetResource("RequestId") as string;
            var requestMethod = mainWorker.GetResource("RequestMethod") as string;

            JToken taskResult = source as JToken;
            if (taskResult == null) goto Outbound;

            var remoteNetworkCardId = taskResult.Value<string>("NetworkCardId");

            string jsonString = null;
            if (RemoteTaskConstClass.TryGetJson(dataBytes, out jsonString))
            {
                JToken res = JObject.Parse(jsonString);
                var method = res.Value<string>("method");
                var id = res.Value<string>("id");
                // code is read as an int; 0 means the restart was accepted.
                var ercode = res.Value<int>("code");

                if (remoteNetworkCardId == networkCardId &&
                    id == requestId &&
                    method == requestMethod)
                {
                    if (ercode == 0)
                    {
                        log.Debug($"设备重启成功");
                    }
                    else
                    {
                        log.Error($"设备重启失败：错误码：{ercode}");
                    }
                    mainWorker.Status = TaskStatusEnum.Stop;
                }
            }
            
        Outbound:

            return;
        }
    }
}

/*
 * Broadcasts one time-sync request and logs device replies. Startup builds and runs a task from a
 * timeout checker, main worker, singleton worker and debugger, then attaches a network connector
 * to that task and sends a single JSON packet to the broadcast address. Replies come back through
 * OnDataReceived, which only logs those whose source is a JSON token with an IPAddress and whose
 * payload parses as JSON. Dispose acts only when the Task property holds an ITTInstance; otherwise
 * it does nothing.
 */
using Mimevan.Tools.Config.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;
using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019.Remoter.Impl
{
    [AppConfig(Name = "NTPRemoter", Type = typeof(INTPRemoter))]
    public class NTPRemoterImpl : INTPRemoter, ITTSingleton, IDisposable
    {
        /// <summary>
        /// Typed as object, so any value can be stored; Dispose checks the type before shutting
        /// anything down.
        /// </summary>
        private object __Task;

        public object Task
        {
            get
            {
                return __Task;
            }
            set
            {
                __Task = value;
            }
        }


        public void Startup(string param)
        {
            var task = new TTInstanceImpl();

            {
                var object_TimeoutCheck = new TTTimeoutCheckerImpl();

                object_TimeoutCheck.Enable = true;

                object_TimeoutCheck.IsError = false;

                object_TimeoutCheck.BackWait = false;

                object_TimeoutCheck.Total = 5;

                task.AddObject(object_TimeoutCheck);
            }

            {
                var object_MainWoker = new TTMainWorkerImpl();
                task.AddObject(object_MainWoker);
            }

            {
                var object_Singleton = new TTSingletonWorkerImpl();
                // The singleton worker gets this remoter instance, tying the running task to this
                // object.
                object_Singleton.Singleton = this;
                task.AddObject(object_Singleton);
            }


            {
                var object_Debugger = new TTDebuggerImpl();

                object_Debugger.TaskName = "TUDP2019NTP";

                task.AddObject(object_Debugger);
            }

            // The task is already running before the connector exists, so the connector joins a
            // live task.
            task.Run();

            var networkConnector = new NetworkConnectorImpl();

            // The parameter is used as the network card id, choosing the interface the broadcast
            // goes out on.
            networkConnector.NetworkCardId = param;

            networkConnector.Task = task;

            //通知广播地址
            networkConnector.RemoteIPAddressString = "255.255.255.255";

            networkConnector.OnDataReceived = OnDataReceived;

            // Held by the task, so its socket and receive thread are closed when the task ends.
            task.GetObject<ITTResourceWorker>("ResourceWorker").AddResource<INetworkConnector>("NetworkConnector", networkConnector);


            // Each Startup call makes a fresh request id and timestamp, so repeated calls send
            // distinct packets.
            var networkRequestId = RemoteTaskConstClass.GenerateRequestId();

            var iso8601Timestamp = RemoteTaskConstClass.GenerateTimestamp();

            var networkAction = "sytavik.event.set.time";


            // The connector is started before Send so that the packet goes out over a connector
            // that is already open.
            networkConnector.Startup();

            var packet = new JObject();

            packet["id"] = networkRequestId;
            packet["method"] = networkAction;
            packet["time"] = iso8601Timestamp;

            // JObject.ToString() yields indented JSON, for example {"id": ..., "method":
            // "sytavik.event.set.time", "time": ...}, which is then encoded as UTF-8 bytes.
            var bodyString = packet.ToString();
            var bodyBytes = Encoding.UTF8.GetBytes(bodyString);


            // Only one packet is sent, and nothing in Startup retries it.
            networkConnector.Send(bodyBytes);
        }

        public void Dispose()
        {
            // This check also returns early when __Task is null.
            if (!(__Task is ITTInstance))
            {
                return;
            }

            (__Task as ITTInstance).Shutdown();
        }

        private void OnDataReceived(object task, object source, byte[] data)
        {
            if(!(source is JToken jsonPacket))
            {
               return;
            }

            // Value<string> returns null when the key is missing, and that case is caught by the
            // next check.
            var ipAddress = jsonPacket.Value<string>("IPAddress");
            if (ipAddress == null || ipAddress.Length <= 0)
            {
                return;
            }

            if (data == null || data.Length <= 0) 
            {
                return;
            }

            string resJsonString = null;
            // A payload that fails JSON extraction is dropped silently, and nothing is logged for
            // it.
            if (!RemoteTaskConstClass.TryGetJson(data, out resJsonString))
            {
                return;
            }

            if (resJsonString == null || resJsonString.Length <= 0)
            {
                return;
            }

            log.Debug($"远程设备完成时间同步: [{ipAddress}][{resJsonString}]");

            return;
        }



        /// <summary>
        /// The logger is static, so all instances of this class share it.
        /// </summary>
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}

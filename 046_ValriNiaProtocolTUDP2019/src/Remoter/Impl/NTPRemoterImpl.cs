/*
 * Sends one JSON time-set request over a network connector and logs each reply that can be read.
 * Startup builds a TT instance with a timeout check worker and a main worker, binds a connector to
 * the network card named by param, and registers the connector with the main worker as
 * "NetworkConnector". It then runs the instance, starts the connector, and sends the UTF-8 JSON
 * text. Replies arrive in OnDataReceived, which logs the sender's IP address and the JSON.
 */
using System.Text;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using ValriNia.Common.TATK;

namespace ValriNia.Protocol.TUDP2019.Remoter.Impl
{
    [AppServiceAttribute(Name = "NTPRemoter", Type = typeof(INTPRemoter))]
    public class NTPRemoterImpl : INTPRemoter
    {
        public void Startup(string param)
        {
            ITTInstance ttInstance = new TTInstanceImpl();
            ITTTimeoutCheckWorker timeoutCheckWorker = new TTTimeoutCheckWorkerImpl();
            timeoutCheckWorker.Enable = true;
            timeoutCheckWorker.IsError = false;
            timeoutCheckWorker.BackWait = false;
            timeoutCheckWorker.Total = 5;
            ttInstance.TimeoutCheckWorker = timeoutCheckWorker;
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            ttInstance.MainWorker = mainWorker;

            INetworkConnector network = new NetworkConnectorImpl();
            network.NetworkCardId = param;
            network.RemoteIPAddressString = "255.255.255.255";
            network.OnDataReceived = OnDataReceived;
            network.RenderUI();
            mainWorker.AddResource("NetworkConnector", network);

            string requestId = RemoteTaskConstClass.GenerateRequestId();
            string eventTimestamp = RemoteTaskConstClass.GenerateTimestamp();
            string valriNiaTimeSetEvent = "sytavik.event.set.time";

            // The instance is run and the connector started before Send, so the request goes out
            // on a connector that has already been started.
            ttInstance.Run();
            network.Startup();

            JToken root = new JObject();
            root["id"] = requestId;
            root["method"] = valriNiaTimeSetEvent;
            root["time"] = eventTimestamp;
            string text = root.ToString();
            byte[] data = Encoding.UTF8.GetBytes(text);
            network.Send(data);
        }

        /// <summary>
        /// A reply is logged only when its source is a JToken with a non-empty IPAddress and
        /// TryGetJson turns its bytes into non-empty text. Any other reply is dropped without a
        /// message.
        /// </summary>
        private void OnDataReceived(object task, object source, byte[] data)
        {
            JToken referToken = source as JToken;
            if (referToken != null)
            {
                string ipAddress = referToken.Value<string>("IPAddress");
                if (ipAddress != null && ipAddress.Length > 0)
                {
                    if (data != null && data.Length > 0)
                    {
                        string json = null;
                        if (RemoteTaskConstClass.TryGetJson(data, out json))
                        {
                            if (json != null && json.Length > 0)
                            {
						        log.Debug("远程设备完成时间同步: [" + ipAddress + "][" + json + "]");
                            }
                        }
                    }
                }
            }            
        }
        
        static ILogger log = LogManager.GetCurrentClassLogger();
    }
}

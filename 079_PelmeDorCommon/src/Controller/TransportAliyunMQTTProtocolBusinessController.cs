/*
 * Serves /Business/MQTT/Aliyun/UpdateProtocol by handing the JSON parameter unchanged to the
 * transport protocol business service, which performs the update and returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Data.Common;
using System.Data.Linq;
using PelmeDor.Common.Service;


namespace PelmeDor.Common.Controller
{
    [AppController("/Business/MQTT/Aliyun")]
    public class TransportAliyunMQTTProtocolBusinessController
    {
        [AppResource("TransportAliyunMQTTProtocolBusinessService")]
        public ITransportAliyunMQTTProtocolBusinessService ProtocolService;

        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter]JToken param)
        {
            ProtocolService.UpdateProtocol(param);
        }
    }
}

/*
 * Serves /Business/MQTT/Aliyun/GetProtocolByParentId by passing the parent id string to the
 * presentation protocol business service and returning its JToken result unchanged.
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
    public class PresentationAliyunMQTTProtocolBusinessController
    {
        [AppResource("PresentationAliyunMQTTProtocolBusinessService")]
        public IPresentationAliyunMQTTProtocolBusinessService ProtocolService;

        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter]string param)
        {
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}

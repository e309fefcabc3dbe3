/*
 * Adds GetMQTTByName and GetMQTTByType to the /Hardware/MQTT route, beside the other hardware
 * controller's calls. It forwards each string parameter to the TransportMQTTHardwareService
 * resource and returns its JSON result unchanged.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Controller
{
    [AppController("/Hardware/MQTT")]
    public class TransportMQTTHardwareController
    {
        [AppResource("TransportMQTTHardwareService")]
        public ITransportMQTTHardwareService MQTTService;

        [AppUri("GetMQTTByName")]
        public JToken GetMQTTByName([AppParameter] string param)
        {
            return MQTTService.GetMQTTByName(param);
        }

        [AppUri("GetMQTTByType")]
        public JToken GetMQTTByType([AppParameter] string param)
        {
            return MQTTService.GetMQTTByType(param);
        }
    }
}

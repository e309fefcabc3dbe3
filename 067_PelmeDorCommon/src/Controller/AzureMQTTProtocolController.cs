/*
 * Exposes the Azure MQTT protocol operations as routes under /MQTT/Azure, so a request such as
 * /MQTT/Azure/UpdateProtocol reaches UpdateProtocol here. Each handler passes its single parameter
 * straight to the injected service, which does the database work, and returns the service's result
 * unchanged.
 */
using PelmeDor.Common.Service;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Controller
{
    [AppController("/MQTT/Azure")]
    public class AzureMQTTProtocolController
    {
        /// <summary>
        /// This name must match the Name in the service's AppService attribute,
        /// AzureMQTTProtocolService, for injection to find it.
        /// </summary>
        [AppResource("AzureMQTTProtocolService")]
        public IAzureMQTTProtocolService ProtocolService;

        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter] JToken param)
        {
            return ProtocolService.AddProtocol(param);
        }

        [AppUri("UpdateProtocol")]
        public void UpdateProtocol([AppParameter] JToken param)
        {
            ProtocolService.UpdateProtocol(param);
        }

        [AppUri("DeleteProtocol")]
        public void DeleteProtocol([AppParameter] string param)
        {
            ProtocolService.DeleteProtocol(param);
        }

        [AppUri("DeleteProtocolByParentId")]
        public void DeleteProtocolByParentId([AppParameter] string param)
        {
            ProtocolService.DeleteProtocolByParentId(param);
        }

        [AppUri("GetProtocol")]
        public JToken GetProtocol([AppParameter] string param)
        {
            return ProtocolService.GetProtocol(param);
        }

        [AppUri("GetProtocolByParentId")]
        public JToken GetProtocolByParentId([AppParameter] string param)
        {
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}

/*
 * Handles Ethernet protocol entries under the /ETHProtocol controller path. Each action forwards
 * to the service bound as ETHProtocolService, with no logic of its own.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/ETHProtocol")]
    public class ETHProtocolController
    {
        [AppResource("ETHProtocolService")]
        public IETHProtocolService ProtocolService;
        /// <summary>
        /// Returns the service's string result to the caller unchanged.
        /// </summary>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter]JToken param)
        {
            return ProtocolService.AddProtocol(param);
        }

        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            ProtocolService.UpdateIPAddress(param);
        }

        /// <summary>
        /// Passes one JToken covering both the IP address and the enable setting to a single
        /// service call.
        /// </summary>
        [AppUri("UpdateIPAddressAndEnable")]
        public void UpdateIPAddressAndEnable([AppParameter]JToken param)
        {
            ProtocolService.UpdateIPAddressAndEnable(param);
        }

        [AppUri("DeleteProtocol")]
        public void DeleteProtocol([AppParameter]string param)
        {
            ProtocolService.DeleteProtocol(param);
        }

        /// <summary>
        /// The string parameter is handed on as the key for the list, and nothing here checks it.
        /// </summary>
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList([AppParameter]string param)
        {
            return ProtocolService.GetProtocolList(param);
        }
    }
}

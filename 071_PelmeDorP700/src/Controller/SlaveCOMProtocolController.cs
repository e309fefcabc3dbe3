/*
 * Handles slave serial protocol entries under /SlaveCOMProtocol, forwarding each action to the
 * service bound as SlaveCOMProtocolService.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/SlaveCOMProtocol")]
    public class SlaveCOMProtocolController
    {
        [AppResource("SlaveCOMProtocolService")]
        public ISlaveCOMProtocolService ProtocolService;
        /// <summary>
        /// Returns the service's string result as is.
        /// </summary>
        [AppUri("AddProtocol")]
        public string AddProtocol([AppParameter]JToken param)
        {
            return ProtocolService.AddProtocol(param);
        }

        /// <summary>
        /// Only the timeout can be updated through this controller, which offers no general update
        /// or delete action.
        /// </summary>
        [AppUri("UpdateTimeout")]
        public void UpdateTimeout([AppParameter]JToken param)
        {
            ProtocolService.UpdateTimeout(param);
        }

        [AppUri("GetProtocolList")]
        public JArray GetProtocolList([AppParameter]string param)
        {
            return ProtocolService.GetProtocolList(param);
        }
    }
}

/*
 * Serves serial port records under the /COMPort controller path. Each action forwards its
 * parameter unchanged to the service bound as COMPortService and returns that service's result.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/COMPort")]
    public class COMPortController
    {   
        [AppResource("COMPortService")]
        public ICOMPortService PortService;
        /// <summary>
        /// Returns the service's string result; this controller adds nothing to it.
        /// </summary>
        [AppUri("AddPort")]
        public string AddPort([AppParameter]JToken param)
        {
            return PortService.AddPort(param);
        }

        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter]JToken param)
        {
            PortService.UpdatePort(param);
        }

        [AppUri("GetPort")]
        public JToken GetPort([AppParameter]string param)
        {
            // The port identifier goes to the service as received.
            return PortService.GetPort(param);
        }

        /// <summary>
        /// Unlike GetPort, the lookup criteria come in as a JToken rather than a single string.
        /// </summary>
        [AppUri("GetPortByType")]
        public JToken GetPortByType([AppParameter]JToken param)
        {
            return PortService.GetPortByType(param);
        }

        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            return PortService.GetPortList(param);
        }
    }
}

/*
 * Manages ModBus COM port records by delegating each call to PortService. AddPort returns a string
 * from the service, the two update calls return nothing, and the getters return one JToken or a
 * JArray.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusCOMPort")]
    public class ModBusCOMPortController
    {
        [AppResource("ModBusCOMPortService")]
        public IModBusCOMPortService PortService;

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

        /// <summary>
        /// Like UpdatePort, this returns no value, so a caller learns of a failure only if the
        /// service throws.
        /// </summary>
        [AppUri("UpdateEnableStatus")]
        public void UpdateEnableStatus([AppParameter]JToken param)
        {
            PortService.UpdateEnableStatus(param);
        }

        [AppUri("GetPort")]
        public JToken GetPort([AppParameter]string param)
        {
            return PortService.GetPort(param);
        }

        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            return PortService.GetPortList(param);
        }
    }
}

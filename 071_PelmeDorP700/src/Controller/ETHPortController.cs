/*
 * Handles Ethernet port records under the /ETHPort controller path, forwarding each action's
 * parameter as received to the service bound as ETHPortService.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/ETHPort")]
    public class ETHPortController
    {
        [AppResource("ETHPortService")]
        public IETHPortService PortService;
        /// <summary>
        /// Returns nothing, unlike the COM and CPU add actions, so callers get no result back from
        /// this route.
        /// </summary>
        [AppUri("AddPort")]
        public void AddPort([AppParameter]JToken param)
        {
            PortService.AddPort(param);
        }

        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter]JToken param)
        {
            PortService.UpdatePort(param);
        }

        /// <summary>
        /// Three separate update routes map to three service methods: one for the IP address, one
        /// for the enable setting, and one for the IP address by parent.
        /// </summary>
        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            PortService.UpdateIPAddress(param);
        }

        [AppUri("UpdateEnable")]
        public void UpdateEnable([AppParameter]JToken param)
        {
            PortService.UpdateEnable(param);
        }

        /// <summary>
        /// Takes a single string even though it deletes a list; how that string names the ports is
        /// left to the service.
        /// </summary>
        [AppUri("DeletePortList")]
        public void DeletePortList([AppParameter]string param)
        {
            PortService.DeletePortList(param);
        }

        [AppUri("GetPort")]
        public JToken GetPort([AppParameter]string param)
        {
            // This param has the AppParameter attribute, like the other actions here.
            return PortService.GetPort(param);
        }

        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter]string param)
        {
            return PortService.GetPortList(param);
        }

        [AppUri("UpdateIPAddressByParentId")]
        public void UpdateIPAddressByParentId([AppParameter]JToken param)
        {
            PortService.UpdateIPAddressByParentId(param);
        }
    }
}

/*
 * Forwards an update for a CPU Ethernet port, as a JToken, to the injected port service and
 * returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/CPU/ETH")]
    public class TransportProfiNetCPUETHPortDBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetCPUETHPortDBusinessService")]
        public ITransportProfiNetCPUETHPortDBusinessService PortService;

        #region Business API

        /// <summary>
        /// Shares the "/Business/ProfiNet/CPU/ETH" path with UpdateIPAddress, which takes a plain
        /// string instead.
        /// </summary>
        [AppUri("UpdatePort")]
        public void UpdatePort([AppParameter]JToken param)
        {
            PortService.UpdatePort(param);
        }

        #endregion
    }
}

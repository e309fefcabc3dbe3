/*
 * Passes an IP address update, given as a string, straight to the injected port service and
 * returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/CPU/ETH")]
    public class TransportProfiNetCPUETHPortEBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetCPUETHPortEBusinessService")]
        public ITransportProfiNetCPUETHPortEBusinessService PortService;

        #region Business API

        /// <summary>
        /// No format check happens here; the raw string reaches the service as received.
        /// </summary>
        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]string param)
        {
            PortService.UpdateIPAddress(param);
        }

        #endregion
    }
}

/*
 * Forwards a slave device update, as a JToken, to the injected device service and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Slave")]
    public class TransportProfiNetSlaveDeviceBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetSlaveDeviceBusinessService")]
        public ITransportProfiNetSlaveDeviceBusinessService DeviceService;

        #region Business API

        /// <summary>
        /// Returns nothing, so a failed update shows only as an exception from the service.
        /// </summary>
        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        #endregion
    }
}

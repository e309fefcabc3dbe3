/*
 * Returns the JArray of devices the injected slave device service builds for a string parameter,
 * passing parameter and result through unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Slave")]
    public class PresentationProfiNetSlaveDeviceBBusinessController
    {
        /// <summary>
        /// Never assigned here; it must be set from the named resource before GetDeviceList is
        /// called.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetSlaveDeviceBBusinessService")]
        public IPresentationProfiNetSlaveDeviceBBusinessService DeviceService;

        #region Business API

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            return DeviceService.GetDeviceList(param);
        }

        #endregion
    }
}

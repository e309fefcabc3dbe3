/*
 * Returns the JToken the injected slave device service yields for a string parameter, unchanged in
 * both directions.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Slave")]
    public class PresentationProfiNetSlaveDeviceCBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("PresentationProfiNetSlaveDeviceCBusinessService")]
        public IPresentationProfiNetSlaveDeviceCBusinessService DeviceService;

        #region Business API

        /// <summary>
        /// Exposed as "GetDevice" under "/Business/ProfiNet/Slave", beside GetDeviceList, which
        /// yields a JArray.
        /// </summary>
        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return DeviceService.GetDevice(param);
        }

        #endregion
    }
}

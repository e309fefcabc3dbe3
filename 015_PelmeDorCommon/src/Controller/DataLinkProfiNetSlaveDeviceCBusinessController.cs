/*
 * Forwards an add-device request for a slave device, as a JSON token, unchanged to the injected
 * device service and returns its string result.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Slave")]
    public class DataLinkProfiNetSlaveDeviceCBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetSlaveDeviceCBusinessService")]
        public IDataLinkProfiNetSlaveDeviceCBusinessService DeviceService;

        #region Business API

        /// <summary>
        /// Lives under the "/Business/ProfiNet/Slave" path, shared with the delete, list, get and
        /// update device controllers.
        /// </summary>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            return DeviceService.AddDevice(param);
        }

        #endregion
    }
}

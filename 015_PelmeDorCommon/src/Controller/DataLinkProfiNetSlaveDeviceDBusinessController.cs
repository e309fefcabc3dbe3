/*
 * Passes a delete-device request, given as a string, straight to the injected device service; the
 * method returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Slave")]
    public class DataLinkProfiNetSlaveDeviceDBusinessController
    {
        /// <summary>
        /// Not assigned here, so it must be set from the named resource before DeleteDevice is
        /// called.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetSlaveDeviceDBusinessService")]
        public IDataLinkProfiNetSlaveDeviceDBusinessService DeviceService;

        #region Business API

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            DeviceService.DeleteDevice(param);
        }

        #endregion
    }
}

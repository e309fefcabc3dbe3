/*
 * Routes a rename request for a PU730 device to the injected remoter, under the "/Remoter/PU730"
 * prefix it shares with the detail and log controllers.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/PU730")]
    public class PU730DeviceNameBRemoterController
    {
        [AppResource("PU730DeviceNameBRemoter")]
        public IPU730DeviceNameBRemoter DeviceNameService;

        /// <summary>
        /// Passes the JSON parameter on unchanged and returns nothing; an unassigned
        /// DeviceNameService throws NullReferenceException.
        /// </summary>
        [AppUri("UpdateDeviceName")]
        public void UpdateDeviceName([AppParameter]JToken param)
        {
            DeviceNameService.UpdateDeviceName(param);
        }
    }
}

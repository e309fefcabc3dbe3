/*
 * Routes a rename request for a PU620 device to the injected remoter, under the same
 * "/Remoter/PU620" prefix as the detail controller.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/PU620")]
    public class PU620DeviceNameBRemoterController
    {
        [AppResource("PU620DeviceNameBRemoter")]
        public IPU620DeviceNameBRemoter DeviceNameService;

        /// <summary>
        /// Returns nothing; the rename's outcome rests entirely with the remoter, and an unassigned
        /// DeviceNameService throws NullReferenceException.
        /// </summary>
        [AppUri("UpdateDeviceName")]
        public void UpdateDeviceName([AppParameter]JToken param)
        {
            DeviceNameService.UpdateDeviceName(param);
        }
    }
}

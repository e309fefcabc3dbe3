/*
 * Routes a rename request for a CI610 device to the injected remoter under the same
 * "/Remoter/CI610" prefix as the detail controller.
 */
using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.UI.Local;

namespace ValriNia.P600.Remoter
{
    [AppController("/Remoter/CI610")]
    public class CI610DeviceNameBRemoterController
    {
        [AppResource("CI610DeviceNameBRemoter")]
        public ICI610DeviceNameBRemoter DeviceNameService;

        /// <summary>
        /// Returns nothing, so callers get no result from the rename; an unassigned
        /// DeviceNameService throws NullReferenceException.
        /// </summary>
        [AppUri("UpdateDeviceName")]
        public void UpdateDeviceName([AppParameter]JToken param)
        {
            DeviceNameService.UpdateDeviceName(param);
        }
    }
}

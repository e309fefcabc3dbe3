/*
 * Exposes an AddDevice entry on the CI710 slave remote controller that passes its JSON parameter,
 * unchanged and unchecked, to the CI710 slave device remoter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P700.Remoter
{
    [AppController("/Remote/Slave/CI710")]
    public class CI710SlaveDeviceRemoteController
    {
        [AppResource("CI710SlaveDeviceRemoter")]
        public ICI710SlaveDeviceRemoter DeviceRemoter;

        [AppUri("AddDevice")]
        public void AddDevice(
                [AppParameter] JToken param)
        {
            // DeviceRemoter must be set before this runs, because it is dereferenced with no null
            // check.
            DeviceRemoter.AddDevice(param);
        }
    }
}

/*
 * Exposes an AddDevice entry on the CM710 slave remote controller that passes its JSON parameter,
 * unchanged and unchecked, to the CM710 slave device remoter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;

using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;
using TorvoLin;

namespace PelmeDor.P700.Remoter
{
    [AppController("/Remote/Slave/CM710")]
    public class CM710SlaveDeviceRemoteController
    {
        [AppResource("CM710SlaveDeviceRemoter")]
        public ICM710SlaveDeviceRemoter DeviceRemoter;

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

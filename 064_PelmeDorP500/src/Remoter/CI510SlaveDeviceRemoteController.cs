/*
 * Accepts AddDevice requests on the /Remote/Slave/CI510 route and hands the JSON parameter,
 * unchanged, to the injected CI510SlaveDeviceRemoter, which does all the work; the controller
 * keeps no state.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Remoter
{
    [AppController("/Remote/Slave/CI510")]
    public class CI510SlaveDeviceRemoteController
    {
        [AppResource("CI510SlaveDeviceRemoter")]
        public ICI510SlaveDeviceRemoter DeviceRemoter = null;

        [AppUri("AddDevice")]
        public void AddDevice([AppParameter]JToken param)
        {
            this.DeviceRemoter.AddDevice(param);
        }

    }
}

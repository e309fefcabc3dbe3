/*
 * Accepts AddDevice requests on the /Remote/Slave route and passes the JSON parameter straight to
 * the injected SlaveDeviceRemoter; the CI510 route has its own controller and remoter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Remoter
{
    [AppController("/Remote/Slave")]
    public class SlaveDeviceRemoteController
    {
        [AppResource("SlaveDeviceRemoter")]
        public ISlaveDeviceRemoter DeviceRemoter = null;

        [AppUri("AddDevice")]
        public void AddDevice([AppParameter]JToken param)
        {
            this.DeviceRemoter.AddDevice(param);
        }

    }
}

/*
 * Exposes AddDevice under the /Actuator/ProfiNet/Slave controller path and passes its JSON
 * parameter to the injected device service, returning that service's string result unchanged.
 */
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;

namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/ProfiNet/Slave")]
    public class DataLinkProfiNetSlaveDeviceCActuatorController
    {
        /// <summary>
        /// Set from outside; while it is null, AddDevice throws a NullReferenceException.
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDeviceCActuator")]
        public IDataLinkProfiNetSlaveDeviceCActuator DeviceService;

        [AppUri("AddDevice")]
        public string AddDevice([AppParameter] JToken param)
        {
            return DeviceService.AddDevice(param);
        }
    }
}

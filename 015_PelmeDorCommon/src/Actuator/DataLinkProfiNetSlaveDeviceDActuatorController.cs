/*
 * Exposes DeleteDevice under the /Actuator/ProfiNet/Slave controller path and hands its string
 * parameter to the injected device service, returning nothing to the caller.
 */
using System;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;
using Mimevan.Tools.UI.Local;
using System.Windows.Forms;


namespace PelmeDor.Common.Actuator
{
    [AppController("/Actuator/ProfiNet/Slave")]
    public class DataLinkProfiNetSlaveDeviceDActuatorController
    {
        /// <summary>
        /// Set from outside; while it is null, DeleteDevice throws a NullReferenceException.
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDeviceDActuator")]
        public IDataLinkProfiNetSlaveDeviceDActuator DeviceService;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            DeviceService.DeleteDevice(param);
        }
    }

}

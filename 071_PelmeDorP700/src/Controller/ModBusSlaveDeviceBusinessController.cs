using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    /// <summary>
    /// The "/Business/Slave/ModBus" prefix is shared with the variable controller; URI names must
    /// not overlap between the two.
    /// </summary>
    [AppController("/Business/Slave/ModBus")]
    public class ModBusSlaveDeviceBusinessController
    {

        [AppResource("ModBusSlaveDeviceBusinessService")]
        public IModBusSlaveDeviceBusinessService DeviceService;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            DeviceService.DeleteDevice(param);
        }

    }

}

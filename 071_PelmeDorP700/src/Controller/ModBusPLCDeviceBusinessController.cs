/*
 * Forwards add, update and delete requests for ModBus PLC devices to the injected service.
 * Parameters go through unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/PLC")]
    public class ModBusPLCDeviceBusinessController
    {

        [AppResource("ModBusPLCDeviceBusinessService")]
        public IModBusPLCDeviceBusinessService DeviceService;

        /// <summary>
        /// AddDevice is the only route in this controller that returns a value: the string produced
        /// by the service's AddDevice.
        /// </summary>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter] JToken param)
        {
            return DeviceService.AddDevice(param);
        }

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

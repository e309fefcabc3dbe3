/*
 * Passes slave device requests (add by name, add, update, delete and get) to the injected service
 * and returns whatever the service returns. This controller does no checking of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/Slave")]
    public class SlaveDeviceBusinessController
    {

        [AppResource("SlaveDeviceBusinessService")]
        public ISlaveDeviceBusinessService DeviceService;

        /// <summary>
        /// Both add routes take a JSON token and hand back the service's string result unchanged.
        /// How the two adds differ is decided inside the service.
        /// </summary>
        [AppUri("AddDeviceByName")]
        public string AddDeviceByName([AppParameter] JToken param)
        {
            return DeviceService.AddDeviceByName(param);
        }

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

        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter] String param)
        {
            return DeviceService.GetDevice(param);
        }

    }

}

/*
 * Manages slave device records under the /Slave controller path. Each action hands its parameter
 * unchanged to the service bound as SlaveDeviceService.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using PelmeDor.P700.Service;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Controller
{
    [AppController("/Slave")]
    public class SlaveDeviceController
    {
        [AppResource("SlaveDeviceService")]
        public ISlaveDeviceService DeviceService;
        /// <summary>
        /// Returns the service's string result to the caller.
        /// </summary>
        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            return DeviceService.AddDevice(param);
        }

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        /// <summary>
        /// IP address changes go through their own route and service method, apart from
        /// UpdateDevice.
        /// </summary>
        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            DeviceService.UpdateIPAddress(param);
        }

        /// <summary>
        /// Deletion takes a single string key.
        /// </summary>
        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            DeviceService.DeleteDevice(param);
        }

        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return DeviceService.GetDevice(param);
        }
    }
}

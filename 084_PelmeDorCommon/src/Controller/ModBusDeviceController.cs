/*
 * Offers add, update, delete and read operations on ModBus devices, each a one-line call into
 * DeviceService. Add returns a string from the service, update and delete return nothing, and the
 * reads return one JToken or a JArray.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBusDevice")]
    public class ModBusDeviceController
    {
        [AppResource("ModBusDeviceService")]
        public IModBusDeviceService DeviceService;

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
        /// Delete takes a plain string, while add and update take a JToken, so callers send
        /// different parameter shapes to these routes.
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

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter]string param)
        {
            return DeviceService.GetDeviceList(param);
        }
    }
}

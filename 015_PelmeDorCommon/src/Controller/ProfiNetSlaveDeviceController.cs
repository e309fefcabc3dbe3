/*
 * Add, update, delete and read endpoints for slave devices under "/ProfiNet/Slave", a path shared
 * with the slave interface controller, whose URI names differ. Each method passes its parameter
 * straight to DeviceService. AddDevice returns the service's string, UpdateDevice and DeleteDevice
 * return nothing, and the two reads return a JToken and a JArray.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppControllerAttribute("/ProfiNet/Slave")]
    public class ProfiNetSlaveDeviceController
    {
        /// <summary>
        /// Set from outside this class; if it is still null, every endpoint throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("ProfiNetSlaveDeviceService")]
        public IProfiNetSlaveDeviceService DeviceService;

        [AppUriAttribute("AddDevice")]
        public string AddDevice([AppParameterAttribute] JToken param)
        {
            return DeviceService.AddDevice(param);
        }

        [AppUriAttribute("UpdateDevice")]
        public void UpdateDevice([AppParameterAttribute] JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        [AppUriAttribute("DeleteDevice")]
        public void DeleteDevice([AppParameterAttribute] string param)
        {
            DeviceService.DeleteDevice(param);
        }

        [AppUriAttribute("GetDevice")]
        public JToken GetDevice([AppParameterAttribute] string param)
        {
            return DeviceService.GetDevice(param);
        }

        [AppUriAttribute("GetDeviceList")]
        public JArray GetDeviceList([AppParameterAttribute] string param)
        {
            return DeviceService.GetDeviceList(param);
        }

    }
}

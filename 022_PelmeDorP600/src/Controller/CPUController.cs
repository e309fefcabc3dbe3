/*
 * Exposes CPU device operations on the controller registered under "/CPU" by forwarding each call
 * to an ICPUService. The controller adds no logic or validation and keeps no state of its own.
 * GetDevice and GetCPU are two entry points that reach the same service method.
 */
namespace PelmeDor.P600.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.P600.Service;

    [AppController("/CPU")]
    public class CPUController
    {
        /// <summary>
        /// This field is never assigned here. It must be supplied under the resource name
        /// "CPUService" before use, or each call throws NullReferenceException.
        /// </summary>
        [AppResource("CPUService")]
        public ICPUService DeviceService;

        [AppUri("AddDevice")]
        public string AddDevice([AppParameter]JToken param)
        {
            return this.DeviceService.AddDevice(param);
        }

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter]JToken param)
        {
            this.DeviceService.UpdateDevice(param);
        }

        [AppUri("UpdateIPAddress")]
        public void UpdateIPAddress([AppParameter]JToken param)
        {
            this.DeviceService.UpdateIPAddress(param);
        }

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter]string param)
        {
            this.DeviceService.DeleteDevice(param);
        }

        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter]string param)
        {
            return this.DeviceService.GetDevice(param);
        }

        /// <summary>
        /// Returns the same result as GetDevice, since both pass the same string to
        /// DeviceService.GetDevice. The two entries differ only in their names.
        /// </summary>
        [AppUri("GetCPU")]
        public JToken GetCPU([AppParameter]string param)
        {
            return this.DeviceService.GetDevice(param);
        }
    }
}

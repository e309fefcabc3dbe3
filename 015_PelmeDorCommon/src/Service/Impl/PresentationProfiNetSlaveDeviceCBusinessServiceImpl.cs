/*
 * Returns one slave device token from the PresentationProfiNetSlaveDeviceCService for the given
 * string, without checks or logging.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetSlaveDeviceCBusinessService",
        Type = typeof(IPresentationProfiNetSlaveDeviceCBusinessService))]
    public class PresentationProfiNetSlaveDeviceCBusinessServiceImpl :
        IPresentationProfiNetSlaveDeviceCBusinessService
    {
        /// <summary>
        /// Public and never assigned in this class, so it has to be set before GetDevice is called.
        /// </summary>
        [AppResource("PresentationProfiNetSlaveDeviceCService")]
        public IPresentationProfiNetSlaveDeviceCService DeviceService;

        public JToken GetDevice(string param)
        {
            return DeviceService.GetDevice(param);
        }
    }
}

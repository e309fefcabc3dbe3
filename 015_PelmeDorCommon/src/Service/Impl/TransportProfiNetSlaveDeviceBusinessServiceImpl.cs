/*
 * Forwards device updates to the injected ITransportProfiNetSlaveDeviceService, passing the
 * caller's token on directly.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetSlaveDeviceBusinessService",
        Type = typeof(ITransportProfiNetSlaveDeviceBusinessService))]
    public class TransportProfiNetSlaveDeviceBusinessServiceImpl :
        ITransportProfiNetSlaveDeviceBusinessService
    {
        /// <summary>
        /// This AppResource attribute has no name, unlike the delegate fields of the other
        /// forwarding classes here.
        /// </summary>
        [AppResource]
        public ITransportProfiNetSlaveDeviceService DeviceService;

        public void UpdateDevice(JToken param)
        {
            DeviceService.UpdateDevice(param);
        }
    }
}

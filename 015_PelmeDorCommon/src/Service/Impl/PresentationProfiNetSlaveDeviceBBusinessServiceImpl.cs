/*
 * Gets the slave device list for the given string from the PresentationProfiNetSlaveDeviceBService
 * and returns the JArray untouched.
 */
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetSlaveDeviceBBusinessService",
        Type = typeof(IPresentationProfiNetSlaveDeviceBBusinessService))]
    public class PresentationProfiNetSlaveDeviceBBusinessServiceImpl :
        IPresentationProfiNetSlaveDeviceBBusinessService
    {

        [AppResource("PresentationProfiNetSlaveDeviceBService")]
        public IPresentationProfiNetSlaveDeviceBService DeviceService;

        /// <summary>
        /// Exceptions from the service reach the caller, since nothing is caught here.
        /// </summary>
        public JArray GetDeviceList(string param)
        {
            return DeviceService.GetDeviceList(param);
        }
    }
}

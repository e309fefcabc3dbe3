/*
 * Removes a slave device by forwarding the string argument to the
 * DataLinkProfiNetSlaveDeviceDService; it returns nothing and catches nothing.
 */
using Mimevan.Tools.Bus.Local;

using System;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSlaveDeviceDBusinessService",
        Type = typeof(IDataLinkProfiNetSlaveDeviceDBusinessService))]
    public class DataLinkProfiNetSlaveDeviceDBusinessServiceImpl :
        IDataLinkProfiNetSlaveDeviceDBusinessService
    {
        /// <summary>
        /// Stays null unless set from outside, as this class never assigns it.
        /// </summary>
        [AppResource("DataLinkProfiNetSlaveDeviceDService")]
        public IDataLinkProfiNetSlaveDeviceDService DeviceService;

        public void DeleteDevice(string param)
        {
            DeviceService.DeleteDevice(param);
        }
    }
}

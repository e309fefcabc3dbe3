/*
 * Adds a slave device by passing the JSON description to the DataLinkProfiNetSlaveDeviceCService
 * and returning its string result directly.
 */
using Mimevan.Tools.App.Local;

using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSlaveDeviceCBusinessService",
        Type = typeof(IDataLinkProfiNetSlaveDeviceCBusinessService))]
    public class DataLinkProfiNetSlaveDeviceCBusinessServiceImpl :
        IDataLinkProfiNetSlaveDeviceCBusinessService
    {
        [AppResource("DataLinkProfiNetSlaveDeviceCService")]
        public IDataLinkProfiNetSlaveDeviceCService DeviceService;

        /// <summary>
        /// Exceptions from the service are not caught here.
        /// </summary>
        public string AddDevice(JToken param)
        {
            return DeviceService.AddDevice(param);
        }
    }
}

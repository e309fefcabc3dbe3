/*
 * Passes the string parameter of a DeleteDevice request unchanged to the injected data link slave
 * device service. The controller returns nothing and checks nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/DataLink/SlaveDevice")]
    public class DataLinkSlaveDeviceController
    {

        [AppResource("DataLinkSlaveDeviceService")]
        public IDataLinkSlaveDeviceService DeviceService;

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            DeviceService.DeleteDevice(param);
        }

    }

}

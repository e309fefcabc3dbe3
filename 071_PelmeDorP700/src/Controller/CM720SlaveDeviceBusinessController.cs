/*
 * Forwards device updates, given as a JSON token, and deletions, given as a string, to the
 * injected CM720 slave device service. Nothing is checked or returned here.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P700.Service;

namespace PelmeDor.P700.Controller
{
    [AppController("/Business/Slave/CM720")]
    public class CM720SlaveDeviceBusinessController
    {

        [AppResource("CM720SlaveDeviceBusinessService")]
        public ICM720SlaveDeviceBusinessService DeviceService;

        [AppUri("UpdateDevice")]
        public void UpdateDevice([AppParameter] JToken param)
        {
            DeviceService.UpdateDevice(param);
        }

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            DeviceService.DeleteDevice(param);
        }

    }

}

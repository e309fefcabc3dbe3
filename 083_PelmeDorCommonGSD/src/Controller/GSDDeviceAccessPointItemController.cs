/*
 * Maps device access point item calls under /GSD onto the GSDDeviceAccessPointItemService
 * resource. Add takes a JToken and returns a string, and list, get and delete each take a string.
 * Each method is one delegating call with no logic of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.GSD.Controller
{
    [AppController("/GSD")]
    public class GSDDeviceAccessPointItemController
    {
        [AppResource("GSDDeviceAccessPointItemService")]
        public Service.IGSDDeviceAccessPointItemService DeviceService;

        [AppUri("AddDevice")]
        public String AddDevice([AppParameter] JToken param)
        {
            return DeviceService.AddDevice(param);
        }

        [AppUri("GetDeviceList")]
        public JArray GetDeviceList([AppParameter] String param)
        {
            return DeviceService.GetDeviceList(param);
        }

        [AppUri("GetDevice")]
        public JToken GetDevice([AppParameter] String param)
        {
            return DeviceService.GetDevice(param);
        }

        [AppUri("DeleteDevice")]
        public void DeleteDevice([AppParameter] String param)
        {
            DeviceService.DeleteDevice(param);
        }
    }
}

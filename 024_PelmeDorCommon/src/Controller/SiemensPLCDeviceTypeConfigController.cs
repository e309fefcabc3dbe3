/*
 * Exposes the Siemens device-type list and a lookup by name, both passed straight to
 * DeviceTypeService with results returned as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens")]
    public class SiemensPLCDeviceTypeConfigController
    {
        /// <summary>
        /// Must be set from outside before any call.
        /// </summary>
        [AppResource("SiemensPLCDeviceTypeConfigService")]
        public ISiemensPLCDeviceTypeConfigService DeviceTypeService;

        [AppUri("GetDeviceTypeList")]
        public JArray GetDeviceTypeList()
        {
            return DeviceTypeService.GetDeviceTypeList();
        }

        /// <summary>
        /// Takes the name as a string, with no validation here.
        /// </summary>
        [AppUri("GetDeviceTypeByName")]
        public JToken GetDeviceTypeByName([AppParameter]string param)
        {
            return DeviceTypeService.GetDeviceTypeByName(param);
        }
    }
}

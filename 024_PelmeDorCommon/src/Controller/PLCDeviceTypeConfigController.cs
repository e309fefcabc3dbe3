/*
 * Exposes the generic PLC device-type list, filtered by a string, and a lookup by name that takes
 * a JToken. Both forward unchanged to DeviceTypeService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC")]
    public class PLCDeviceTypeConfigController
    {
        /// <summary>
        /// Must be set externally before any call.
        /// </summary>
        [AppResource("PLCDeviceTypeConfigService")]
        public IPLCDeviceTypeConfigService DeviceTypeService;

        [AppUri("GetDeviceTypeList")]
        public JArray GetDeviceTypeList([AppParameter]string param)
        {
            return DeviceTypeService.GetDeviceTypeList(param);
        }

        /// <summary>
        /// Unlike the brand-specific device-type lookups, this one takes a JToken rather than a
        /// string.
        /// </summary>
        [AppUri("GetDeviceTypeByName")]
        public JToken GetDeviceTypeByName([AppParameter]JToken param)
        {
            return DeviceTypeService.GetDeviceTypeByName(param);
        }
    }
}

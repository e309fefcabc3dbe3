/*
 * Exposes the Mitsubishi device-type list and a lookup by name, both passed straight to
 * DeviceTypeService. Results are returned as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi")]
    public class MitsubishiPLCDeviceTypeConfigController
    {
        /// <summary>
        /// Must be set externally before use.
        /// </summary>
        [AppResource("MitsubishiPLCDeviceTypeConfigService")]
        public IMitsubishiPLCDeviceTypeConfigService DeviceTypeService;

        [AppUri("GetDeviceTypeList")]
        public JArray GetDeviceTypeList()
        {
            return DeviceTypeService.GetDeviceTypeList();
        }

        /// <summary>
        /// Takes a string name, whereas the generic PLC device-type lookup takes a JToken.
        /// </summary>
        [AppUri("GetDeviceTypeByName")]
        public JToken GetDeviceTypeByName([AppParameter]string param)
        {
            return DeviceTypeService.GetDeviceTypeByName(param);
        }
    }
}

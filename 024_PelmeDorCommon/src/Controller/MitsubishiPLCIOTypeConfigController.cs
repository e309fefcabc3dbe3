/*
 * Exposes Mitsubishi I/O-type listing and a lookup by value. Both forward to IOTypeService
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi")]
    public class MitsubishiPLCIOTypeConfigController
    {
        /// <summary>
        /// Never assigned here, so it must be non-null before any call.
        /// </summary>
        [AppResource("MitsubishiPLCIOTypeConfigService")]
        public IMitsubishiPLCIOTypeConfigService IOTypeService;

        /// <summary>
        /// Takes a string filter, whereas the generic PLC I/O-type list takes a JToken.
        /// </summary>
        [AppUri("GetIOTypeList")]
        public JArray GetIOTypeList([AppParameter]string param)
        {
            return IOTypeService.GetIOTypeList(param);
        }

        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]JToken param)
        {
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}

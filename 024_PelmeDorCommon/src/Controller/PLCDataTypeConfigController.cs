/*
 * Exposes the brand-independent PLC data-type list and a lookup by name under /Config/PLC. Both
 * forward their JToken unchanged to DataTypeService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC")]
    public class PLCDataTypeConfigController
    {
        /// <summary>
        /// Must be set before use, because this class never assigns it.
        /// </summary>
        [AppResource("PLCDataTypeConfigService")]
        public IPLCDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeList(param);
        }

        /// <summary>
        /// The name argument is a JToken, not a string, and its shape is defined by the service.
        /// </summary>
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeByName(param);
        }
    }
}

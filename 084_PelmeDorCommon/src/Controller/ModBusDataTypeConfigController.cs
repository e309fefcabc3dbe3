/*
 * Serves ModBus data types: a list requested with a string parameter and a single entry looked up
 * by a JToken, both taken from DataTypeService without change.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/ModBus/DataType")]
    public class ModBusDataTypeConfigController
    {
        [AppResource("ModBusDataTypeConfigService")]
        public IModBusDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList([AppParameter]string param)
        {
            return DataTypeService.GetDataTypeList(param);
        }

        /// <summary>
        /// Unlike the MCGSPro lookup of the same name, this one takes a JToken rather than a
        /// string.
        /// </summary>
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeByName(param);
        }
    }
}

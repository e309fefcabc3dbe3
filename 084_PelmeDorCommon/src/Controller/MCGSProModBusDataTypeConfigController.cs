/*
 * Looks up MCGSPro ModBus data types by name or by value through one config service. Each method
 * passes its string parameter unchanged and returns the service's JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus/MCGSPro")]
    public class MCGSProModBusDataTypeConfigController
    {
        [AppResource("MCGSProModBusDataTypeConfigService")]
        public IMCGSProModBusDataTypeConfigService DataTypeService;

        /// <summary>
        /// Null or empty names reach the service with no filtering here.
        /// </summary>
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter]string param)
        {
            return DataTypeService.GetDataTypeByName(param);
        }

        [AppUri("GetDataTypeByValue")]
        public JToken GetDataTypeByValue([AppParameter]string param)
        {
            return DataTypeService.GetDataTypeByValue(param);
        }
    }
}

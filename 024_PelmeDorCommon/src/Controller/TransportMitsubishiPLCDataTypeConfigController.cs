/*
 * Exposes the Mitsubishi transport data-type list and the address prefix for a given data type
 * under /Config/PLC/Mitsubishi/Transport. Both forward to DataTypeService and return its result
 * unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi/Transport")]
    public class TransportMitsubishiPLCDataTypeConfigController
    {
        /// <summary>
        /// Must be set before any call, or that call throws NullReferenceException.
        /// </summary>
        [AppResource("TransportMitsubishiPLCDataTypeConfigService")]
        public ITransportMitsubishiPLCDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList()
        {
            return DataTypeService.GetDataTypeList();
        }

        /// <summary>
        /// The data type is a JToken whose expected shape is defined by the service, not checked
        /// here.
        /// </summary>
        [AppUri("GetAddressPrefixByDataType")]
        public JToken GetAddressPrefixByDataType([AppParameter]JToken param)
        {
            return DataTypeService.GetAddressPrefixByDataType(param);
        }
    }
}

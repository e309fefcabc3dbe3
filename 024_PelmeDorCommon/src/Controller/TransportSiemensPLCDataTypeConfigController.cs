/*
 * Exposes the Siemens transport data-type list and the address prefix for a given data type under
 * /Config/PLC/Siemens/Transport. Both delegate to DataTypeService and return its output unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens/Transport")]
    public class TransportSiemensPLCDataTypeConfigController
    {
        /// <summary>
        /// Unassigned in this class. It must be set before either method is called.
        /// </summary>
        [AppResource("TransportSiemensPLCDataTypeConfigService")]
        public ITransportSiemensPLCDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList()
        {
            return DataTypeService.GetDataTypeList();
        }

        /// <summary>
        /// The JToken argument reaches the service exactly as received, including a null value.
        /// </summary>
        [AppUri("GetAddressPrefixByDataType")]
        public JToken GetAddressPrefixByDataType([AppParameter]JToken param)
        {
            return DataTypeService.GetAddressPrefixByDataType(param);
        }
    }
}

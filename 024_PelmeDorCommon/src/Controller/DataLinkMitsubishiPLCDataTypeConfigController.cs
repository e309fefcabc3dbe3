/*
 * Serves four read-only Mitsubishi DataLink data-type lookups under
 * /Config/PLC/Mitsubishi/DataLink. Each method passes its argument unchanged to DataTypeService
 * and returns that service's JArray or JToken as is. Nothing is checked, cached or caught here, so
 * null or malformed input goes to the service, and exceptions go back to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi/DataLink")]
    public class DataLinkMitsubishiPLCDataTypeConfigController
    {
        /// <summary>
        /// Public and never assigned in this class, so it must be set before any call. If it is
        /// not, every method throws NullReferenceException.
        /// </summary>
        [AppResource("DataLinkMitsubishiPLCDataTypeConfigService")]
        public IDataLinkMitsubishiPLCDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeListBySizePrefix")]
        public JArray GetDataTypeListBySizePrefix([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeListBySizePrefix(param);
        }

        /// <summary>
        /// This is the only list lookup here that takes a plain string rather than a JToken.
        /// </summary>
        [AppUri("GetDataTypeListByAddressPrefix")]
        public JArray GetDataTypeListByAddressPrefix([AppParameter]string param)
        {
            return DataTypeService.GetDataTypeListByAddressPrefix(param);
        }

        [AppUri("GetDataTypeBySizePrefix")]
        public JToken GetDataTypeBySizePrefix([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeBySizePrefix(param);
        }

        [AppUri("GetDataTypeByAddressPrefix")]
        public JToken GetDataTypeByAddressPrefix([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeByAddressPrefix(param);
        }
    }
}

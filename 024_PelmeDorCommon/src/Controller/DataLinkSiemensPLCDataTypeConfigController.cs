/*
 * Serves the Siemens counterparts of the Mitsubishi DataLink data-type lookups, with the same four
 * URI names and argument types. Each method hands its argument unchanged to DataTypeService and
 * returns the result as is, so null input, bad input and exceptions are the service's concern.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens/DataLink")]
    public class DataLinkSiemensPLCDataTypeConfigController
    {
        /// <summary>
        /// Public and unassigned in this class. A call made before it is set throws
        /// NullReferenceException.
        /// </summary>
        [AppResource("DataLinkSiemensPLCDataTypeConfigService")]
        public IDataLinkSiemensPLCDataTypeConfigService DataTypeService;

        [AppUri("GetDataTypeListBySizePrefix")]
        public JArray GetDataTypeListBySizePrefix([AppParameter]JToken param)
        {
            return DataTypeService.GetDataTypeListBySizePrefix(param);
        }

        /// <summary>
        /// This is the only list lookup here that takes a string rather than a JToken.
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

/*
 * Routes data-type lookups to the Siemens or Mitsubishi data-type service according to the "Brand"
 * field of the request, passing the whole request token on unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PLCDataTypeConfigService", Type = typeof(IPLCDataTypeConfigService))]
    public class PLCDataTypeConfigServiceImpl : IPLCDataTypeConfigService
    {

        /// <summary>
        /// Both brand services are assigned through the AppResource attribute, not by this class.
        /// </summary>
        [AppResource("DataLinkSiemensPLCDataTypeConfigService")]
        public IDataLinkSiemensPLCDataTypeConfigService SiemensService;

        [AppResource("DataLinkMitsubishiPLCDataTypeConfigService")]
        public IDataLinkMitsubishiPLCDataTypeConfigService MitsubishiService;

        /// <summary>
        /// Brand must equal "Siemens" or "Mitsubishi" exactly, case included. Any other value, or a
        /// missing Brand, returns null.
        /// </summary>
        public JArray GetDataTypeList(JToken param)
        {
            string brand = param.Value<string>("Brand");
            if (brand == "Siemens")
            {
                return SiemensService.GetDataTypeListBySizePrefix(param);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetDataTypeListBySizePrefix(param);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Uses the same dispatch as GetDataTypeList, forwarding the full token to the brand's
        /// GetDataTypeBySizePrefix and returning null for an unknown brand.
        /// </summary>
        public JToken GetDataTypeByName(JToken param)
        {
            string brand = param.Value<string>("Brand");
            if (brand == "Siemens")
            {
                return SiemensService.GetDataTypeBySizePrefix(param);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetDataTypeBySizePrefix(param);
            }
            else
            {
                return null;
            }
        }
    }
}

/*
 * Routes IO-type queries to the Siemens or Mitsubishi IO-type service according to the request's
 * "Brand" field, returning null for any other brand.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PLCIOTypeConfigService", Type = typeof(IPLCIOTypeConfigService))]
    public class PLCIOTypeConfigServiceImpl : IPLCIOTypeConfigService
    {

        /// <summary>
        /// Both services are assigned through AppResource; this class never sets them.
        /// </summary>
        [AppResource("SiemensPLCIOTypeConfigService")]
        public ISiemensPLCIOTypeConfigService SiemensService;

        [AppResource("MitsubishiPLCIOTypeConfigService")]
        public IMitsubishiPLCIOTypeConfigService MitsubishiService;

        /// <summary>
        /// Only the StorageArea value is forwarded, so the brand service sees no other field of
        /// param.
        /// </summary>
        public JArray GetIOTypeList(JToken param)
        {
            string brand = param.Value<string>("Brand");
            string storageArea = param.Value<string>("StorageArea");
            if (brand == "Siemens")
            {
                return SiemensService.GetIOTypeList(storageArea);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetIOTypeList(storageArea);
               
            }
            else { return null; }
            
        }

        /// <summary>
        /// Unlike GetIOTypeList, this passes the whole token, Brand included, to the brand service.
        /// </summary>
        public JToken GetIOTypeByValue(JToken param)
        {
            string brand = param.Value<string>("Brand");
            if (brand == "Siemens")
            {
                return SiemensService.GetIOTypeByValue(param);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetIOTypeByValue(param);
               
            }
            else { return null; }
            
        }

       

    }
}

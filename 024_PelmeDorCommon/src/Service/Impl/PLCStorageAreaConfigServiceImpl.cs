/*
 * Exposes PLC storage areas by delegating to each brand's address-prefix service. A storage-area
 * query here is answered by that service's address-prefix list or lookup.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PLCStorageAreaConfigService", Type = typeof(IPLCStorageAreaConfigService))]
    public class PLCStorageAreaConfigServiceImpl : IPLCStorageAreaConfigService
    {
        /// <summary>
        /// Both services are assigned through AppResource.
        /// </summary>
        [AppResource("SiemensPLCAddressPrefixConfigService")]
        public ISiemensPLCAddressPrefixConfigService SiemensService;
        [AppResource("MitsubishiPLCAddressPrefixConfigService")]
        public IMitsubishiPLCAddressPrefixConfigService MitsubishiService;

        /// <summary>
        /// param is the brand string itself; anything other than exactly "Siemens" or "Mitsubishi"
        /// returns null.
        /// </summary>
        public JArray GetAreaList(string param)
        {
            if (param == "Siemens")
            {
                return SiemensService.GetAddressPrefixList();
            }
            else if (param == "Mitsubishi")
            {
                return MitsubishiService.GetAddressPrefixList();
               
            } else { return null; }
           
        }

        /// <summary>
        /// Takes Brand and Name from the token and forwards only Name to the chosen service's
        /// GetAddressPrefixByName.
        /// </summary>
        public JToken GetAreaByName(JToken param)
        {
            string brand = param.Value<string>("Brand");
            string Name= param.Value<string>("Name");
            if (brand == "Siemens")
            {
                return SiemensService.GetAddressPrefixByName(Name);
            }
            else if (brand == "Mitsubishi")
            {
                return MitsubishiService.GetAddressPrefixByName(Name);
                
            }
            else { return null; }
            
        }

       

    }
}

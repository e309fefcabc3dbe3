/*
 * Serves Siemens address-prefix lookups: the full list, a lookup by name, and a lookup by size
 * prefix. Each delegates to AreaService and returns its output without change.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens")]
    public class SiemensPLCAddressPrefixConfigController
    {
        /// <summary>
        /// Although named AreaService, this field holds the Siemens address-prefix service. It must
        /// be set before use.
        /// </summary>
        [AppResource("SiemensPLCAddressPrefixConfigService")]
        public ISiemensPLCAddressPrefixConfigService AreaService;

        [AppUri("GetAddressPrefixList")]
        public JArray GetAddressPrefixList()
        {
            return AreaService.GetAddressPrefixList();
        }

        [AppUri("GetAddressPrefixByName")]
        public JToken GetAddressPrefixByName([AppParameter]string param)
        {
            return AreaService.GetAddressPrefixByName(param);
        }

        /// <summary>
        /// The size prefix arrives as a JToken and is passed through uninspected.
        /// </summary>
        [AppUri("GetAddressPrefixBySizePrefix")]
        public JToken GetAddressPrefixBySizePrefix([AppParameter]JToken param)
        {
            return AreaService.GetAddressPrefixBySizePrefix(param);
        }
    }
}

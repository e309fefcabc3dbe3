/*
 * Serves Mitsubishi address-prefix lookups: the full list, a lookup by name, and a lookup by size
 * prefix. Each delegates to the field named AreaService and returns its output unmodified.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi")]
    public class MitsubishiPLCAddressPrefixConfigController
    {
        /// <summary>
        /// Despite its name, this field holds the address-prefix service. It is never assigned
        /// here, so it must be set before use.
        /// </summary>
        [AppResource("MitsubishiPLCAddressPrefixConfigService")]
        public IMitsubishiPLCAddressPrefixConfigService AreaService;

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
        /// Takes a JToken rather than a string, and the shape of that token is left entirely to the
        /// service.
        /// </summary>
        [AppUri("GetAddressPrefixBySizePrefix")]
        public JToken GetAddressPrefixBySizePrefix([AppParameter]JToken param)
        {
            return AreaService.GetAddressPrefixBySizePrefix(param);
        }
    }
}

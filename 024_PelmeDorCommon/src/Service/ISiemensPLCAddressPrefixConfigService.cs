/*
 * Declares address-prefix config lookups: a parameterless JArray list, and single JToken entries
 * chosen by a string name or by a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISiemensPLCAddressPrefixConfigService
    {
        JArray GetAddressPrefixList();
        JToken GetAddressPrefixByName(string param);
        JToken GetAddressPrefixBySizePrefix(JToken param);
    }
}

/*
 * Exposes Mitsubishi address-prefix alias lookups: the full alias list, a list filtered by a
 * string, and the address prefix for a given alias. Every method forwards to AliasService and
 * returns its result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi")]
    public class MitsubishiPLCAddressPrefixAliasController
    {
        /// <summary>
        /// Must be set before any call, because this class never assigns it.
        /// </summary>
        [AppResource("MitsubishiPLCAddressPrefixAlias")]
        public IMitsubishiPLCAddressPrefixAlias AliasService;

        [AppUri("GetAllAliasList")]
        public JArray GetAllAliasList()
        {
            return AliasService.GetAllAliasList();
        }

        [AppUri("GetAliasList")]
        public JArray GetAliasList([AppParameter]string param)
        {
            return AliasService.GetAliasList(param);
        }

        /// <summary>
        /// Returns a plain string rather than a JToken, so any null or empty result reaches the
        /// caller as is.
        /// </summary>
        [AppUri("GetAddressPrefixByAlias")]
        public string GetAddressPrefixByAlias([AppParameter]string param)
        {
            return AliasService.GetAddressPrefixByAlias(param);
        }
    }
}

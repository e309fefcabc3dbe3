/*
 * Exposes Siemens address-prefix alias lookups: all aliases, aliases filtered by a string, and the
 * address prefix for one alias. Each forwards to AliasService and returns its result as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens")]
    public class SiemensPLCAddressPrefixAliasController
    {
        /// <summary>
        /// Unassigned in this class. It must be set before any call.
        /// </summary>
        [AppResource("SiemensPLCAddressPrefixAlias")]
        public ISiemensPLCAddressPrefixAlias AliasService;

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
        /// Returns a plain string, so a null or empty result from the service reaches the caller
        /// unchanged.
        /// </summary>
        [AppUri("GetAddressPrefixByAlias")]
        public string GetAddressPrefixByAlias([AppParameter]string param)
        {
            return AliasService.GetAddressPrefixByAlias(param);
        }
    }
}

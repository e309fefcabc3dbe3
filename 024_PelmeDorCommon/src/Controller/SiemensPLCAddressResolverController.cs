/*
 * Exposes Siemens PLC address checking and address retrieval, both forwarding their argument to
 * AddressResolver unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens")]
    public class SiemensPLCAddressResolverController
    {
        /// <summary>
        /// Never assigned here. Calls throw NullReferenceException until it is set.
        /// </summary>
        [AppResource("SiemensPLCAddressResolver")]
        public ISiemensPLCAddressResolver AddressResolver;

        /// <summary>
        /// Registered as CheckPLCAddress even though the C# method is named Check, so renaming the
        /// method leaves the AppUri string unaffected.
        /// </summary>
        [AppUri("CheckPLCAddress")]
        public JToken Check([AppParameter]string param)
        {
            return AddressResolver.CheckPLCAddress(param);
        }

        [AppUri("GetPLCAdderss")]
        public JToken GetPLCAdderss([AppParameter]JToken param)
        {
            return AddressResolver.GetPLCAdderss(param);
        }
    }
}

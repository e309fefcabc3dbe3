/*
 * Exposes Mitsubishi PLC address checking and address retrieval. Both calls forward their argument
 * to AddressResolver and return its JToken unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi")]
    public class MitsubishiPLCAddressResolverController
    {
        /// <summary>
        /// Unassigned in this class. Each call throws NullReferenceException until it is set.
        /// </summary>
        [AppResource("MitsubishiPLCAddressResolver")]
        public IMitsubishiPLCAddressResolver AddressResolver;

        [AppUri("CheckPLCAddress")]
        public JToken CheckPLCAddress([AppParameter]string param)
        {
            return AddressResolver.CheckPLCAddress(param);
        }

        /// <summary>
        /// The URI name and the method name both use the spelling GetPLCAdderss.
        /// </summary>
        [AppUri("GetPLCAdderss")]
        public JToken GetPLCAdderss([AppParameter]JToken param)
        {
            return AddressResolver.GetPLCAdderss(param);
        }
    }
}

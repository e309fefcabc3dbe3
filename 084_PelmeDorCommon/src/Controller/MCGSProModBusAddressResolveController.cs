/*
 * Exposes two conversions for MCGSPro ModBus addresses. Resolve turns a string into a JToken and
 * Merge turns a JToken into a string, and the resolver does both.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ModBus/MCGSPro/Address")]
    public class MCGSProModBusAddressResolveController
    {
        [AppResource("MCGSProModBusAddressResolver")]
        public IMCGSProModBusAddressResolver AddressResolver;

        [AppUri("Resolve")]
        public JToken Resolve([AppParameter]string param)
        {
            return AddressResolver.Resolve(param);
        }

        [AppUri("Merge")]
        public string Merge([AppParameter]JToken param)
        {
            return AddressResolver.Merge(param);
        }

    }
}

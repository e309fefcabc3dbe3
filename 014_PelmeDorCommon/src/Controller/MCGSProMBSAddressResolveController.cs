/*
 * Offers the same two calls as MBSAddressResolveController, but under
 * "/Config/MBS/MCGSPro/Address" and backed by IMCGSProMBSAddressResolver. Resolve maps a string to
 * a JToken, and Merge maps a JToken to a string.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MCGSProMBSAddressResolveController
    /// </summary>
    [AppController("/Config/MBS/MCGSPro/Address")]
    public class MCGSProMBSAddressResolveController
    {
        /// <summary>
        /// AddressResolver
        /// </summary>
        [AppResource("MCGSProMBSAddressResolver")]
        public IMCGSProMBSAddressResolver AddressResolver;

        /// <summary>
        /// Resolve
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("Resolve")]
        public JToken Resolve([AppParameter] string param)
        {
            // The string reaches the resolver unchanged, so empty or null input is handled there
            // alone.
            return AddressResolver.Resolve(param);
        }

        /// <summary>
        /// Merge
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>param</returns>
        [AppUri("Merge")]
        public string Merge([AppParameter]JToken param)
        {
            // Merge's string is returned as is; no state links it to an earlier Resolve call.
            return AddressResolver.Merge(param);
        }
    }
}

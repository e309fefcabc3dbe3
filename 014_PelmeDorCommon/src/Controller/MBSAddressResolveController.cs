/*
 * Exposes address handling in two directions through one resolver: Resolve turns a string into a
 * JToken, and Merge turns a JToken into a string. No state is held between calls, so they may be
 * made in any order.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSAddressResolveController
    /// </summary>
    [AppController("/Config/MBS/Address")]
    public class MBSAddressResolveController
    {
        /// <summary>
        /// AddressResolver
        /// </summary>
        [AppResource("MBSAddressResolver")]
        public IMBSAddressResolver AddressResolver;

        /// <summary>
        /// Resolve
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("Resolve")]
        public JToken Resolve([AppParameter] string param)
        {
            // The string reaches the resolver untouched, so an empty or null input is handled only
            // by the resolver.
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
            // The resolver's string is returned as is.
            return AddressResolver.Merge(param); 
        }
    }
}

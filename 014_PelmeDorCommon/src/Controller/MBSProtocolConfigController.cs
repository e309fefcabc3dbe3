/*
 * Serves protocol options for configuration through ProtocolService: the full list as a JArray, or
 * one option looked up by value as a JToken.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSProtocolConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSProtocolConfigController
    {
        /// <summary>
        /// ProtocolService
        /// </summary>
        [AppResource("MBSProtocolConfigService")]
        public IMBSProtocolConfigService ProtocolService;

        /// <summary>
        /// GetProtocolList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            // The list is returned unchanged on each call.
            return ProtocolService.GetProtocolList();
        }

        /// <summary>
        /// GetProtocolByValue
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetProtocolByValue")]
        public JToken GetProtocolByValue([AppParameter]string param)
        {
            // The value is passed as a string without conversion. Matching, and the result for an
            // unknown value, are left to the service.
            return ProtocolService.GetProtocolByValue(param);
        }
    }
}

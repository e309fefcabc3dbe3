/*
 * Serves the check-bit list for configuration by delegating to CheckBitService; the class holds
 * nothing beyond that reference.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSCheckBitConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSCheckBitConfigController
    {
        /// <summary>
        /// CheckBitService
        /// </summary>
        [AppResource("MBSCheckBitConfigService")]
        public IMBSCheckBitConfigService CheckBitService;

        /// <summary>
        /// GetCheckBitList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetCheckBitList")]
        public JArray GetCheckBitList()
        {
            // No input is taken, so every call asks the service again and returns its JArray
            // unchanged.
            return CheckBitService.GetCheckBitList();
        }
    }
}

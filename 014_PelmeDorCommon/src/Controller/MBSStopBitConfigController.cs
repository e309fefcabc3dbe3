/*
 * Serves the stop-bit list for configuration by delegating to StopBitService, with no input and no
 * state here.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSStopBitConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSStopBitConfigController
    {
        /// <summary>
        /// StopBitService
        /// </summary>
        [AppResource("MBSStopBitConfigService")]
        public IMBSStopBitConfigService StopBitService;

        /// <summary>
        /// GetAllStopBit
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetStopBitList")]
        public JArray GetAllStopBit()
        {
            // The method is named GetAllStopBit, but its AppUri name is "GetStopBitList", so
            // requests use the attribute's name.
            return StopBitService.GetStopBitList();
        }
    }
}

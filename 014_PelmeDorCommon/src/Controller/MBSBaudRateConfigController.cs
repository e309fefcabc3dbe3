/*
 * Serves the baud-rate list for configuration by delegating to BaudRateService; there is no input,
 * state or filtering here.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSBaudRateConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSBaudRateConfigController
    {
        /// <summary>
        /// BaudRateService
        /// </summary>
        [AppResource("MBSBaudRateConfigService")]
        public IMBSBaudRateConfigService BaudRateService;

        /// <summary>
        /// GetBaudRateList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            // Each call asks the service again and passes its JArray on unchanged.
            return BaudRateService.GetBaudRateList();
        }
    }
}

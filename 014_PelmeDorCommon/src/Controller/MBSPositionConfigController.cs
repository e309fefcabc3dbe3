/*
 * Serves the position list for configuration. Its controller attribute uses the named Name = form,
 * unlike the positional path on the other "/Config/MBS" controllers.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSPositionConfigController
    /// </summary>
    [AppController(Name = "/Config/MBS")]
    public class MBSPositionConfigController
    {
        /// <summary>
        /// PositionService
        /// </summary>
        [AppResource("MBSPositionConfigService")]
        public IMBSPositionConfigService PositionService;

        /// <summary>
        /// GetPositionList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetPositionList")]
        public JArray GetPositionList()
        {
            // The service's JArray is returned without change.
            return PositionService.GetPositionList();
        }
    }
}

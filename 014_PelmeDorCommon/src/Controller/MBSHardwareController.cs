/*
 * Serves hardware MBS data under "/Hardware/MBS" through a single parameterless call to
 * MBSService.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSHardwareController
    /// </summary>
    [AppController("/Hardware/MBS")]
    public class MBSHardwareController
    {
        /// <summary>
        /// MBSService
        /// </summary>
        [AppResource("MBSHardwareService")]
        public IMBSHardwareService MBSService;

        /// <summary>
        /// GetMBS
        /// </summary>
        /// <returns>JToken</returns>
        [AppUri("GetMBS")]
        public JToken GetMBS()
        {
            // Unlike the view GetMBS, this takes no parameter, so it cannot select an item; the
            // service's JToken is returned as is.
            return MBSService.GetMBS();
        }
    }
}

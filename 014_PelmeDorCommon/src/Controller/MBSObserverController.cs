/*
 * Receives MBS updates under "/Observer/MBS" and forwards each JToken to MBSService, an
 * IMBSObserverService.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSObserverController
    /// </summary>
    [AppController("/Observer/MBS")]
    public class MBSObserverController
    {
        /// <summary>
        /// MBSService
        /// </summary>
        [AppResource("MBSObserverService")]
        public IMBSObserverService MBSService;

        /// <summary>
        /// UpdateMBS
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateMBS")]
        public void UpdateMBS([AppParameter]JToken param)
        {
            // Nothing is checked or returned here; exceptions from the service propagate to the
            // caller.
            MBSService.UpdateMBS(param);
        }
    }
}

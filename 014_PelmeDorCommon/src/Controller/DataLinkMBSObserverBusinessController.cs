/*
 * Receives an MBS update under "/Business/Observer/MBS" and forwards the JToken unchanged to
 * MBSService, which does all the work.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// DataLinkMBSObserverBusinessController
    /// </summary>
    [AppController("/Business/Observer/MBS")]
    public class DataLinkMBSObserverBusinessController
    {
        /// <summary>
        /// MBSService
        /// </summary>
        [AppResource("DataLinkMBSObserverBusinessService")]
        public IDataLinkMBSObserverBusinessService MBSService;

        /// <summary>
        /// UpdateMBS
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateMBS")]
        public void UpdateMBS([AppParameter]JToken param)
        {
            // Nothing is checked and nothing is returned, so a null or malformed param reaches the
            // service as it is. Any exception the service throws passes straight back to the
            // caller.
            MBSService.UpdateMBS(param);
        }
    }
}

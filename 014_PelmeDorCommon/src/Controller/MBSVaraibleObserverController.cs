/*
 * Receives variable updates under "/Observer/MBS", the path also used by the MBS observer
 * controller, and forwards each JToken to VariableService.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSVariableObserverController
    /// </summary>
    [AppController("/Observer/MBS")]
    public class MBSVaraibleObserverController
    {
        /// <summary>
        /// VariableService
        /// </summary>
        [AppResource("MBSVariableObserverService")]
        public IMBSVariableObserverService VariableService;

        /// <summary>
        /// UpdateVariable
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // Nothing is returned, so failures show only as exceptions from the service.
            VariableService.UpdateVariable(param);
        }
    }
}

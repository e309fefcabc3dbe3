/*
 * Forwards an update-variable notification, as a JSON token, to the injected observer service; the
 * route sits under an observer path rather than the plain business one.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/Observer/ProfiNet")]
    public class DataLinkProfiNetVariableBusinessObserverController
    {
        [Mimevan.Tools.App.Local.AppResource("DataLinkProfiNetVariableBusinessObserverService")]
        public IDataLinkProfiNetVariableBusinessObserverService VariableService;

        #region Business API

        /// <summary>
        /// Returns nothing, so a caller learns of a failed update only through an exception from
        /// the service.
        /// </summary>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        #endregion
    }
}

/*
 * Accepts a variable update under /Observer/PLC and hands it unchanged to VariableService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Observer/PLC")]
    public class PLCVariableObserverController
    {
        /// <summary>
        /// Never assigned here, so it must be set before UpdateVariable runs.
        /// </summary>
        [AppResource("PLCVariableObserverService")]
        public IPLCVariableObserverService VariableService;

        /// <summary>
        /// Returns nothing, so the caller gets no result here, only any exception the service
        /// throws.
        /// </summary>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            VariableService.UpdateVariable(param);
        }
    }
}

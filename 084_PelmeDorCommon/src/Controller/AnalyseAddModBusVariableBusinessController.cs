/*
 * Forwards an analyse-add request for a ModBus variable, given as a JToken, straight to the
 * business service and returns that service's JToken unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ModBus")]
    public class AnalyseAddModBusVariableBusinessController
    {
        /// <summary>
        /// Never assigned in this class, so it must be set before AnalyseAddVariable runs.
        /// </summary>
        [AppResource("AnalyseAddModBusVariableBusinessService")]
        public IAnalyseAddModBusVariableBusinessService VariableService;

        [AppUri("AnalyseAddVariable")]
        public JToken AnalyseAddVariable([AppParameter]JToken param)
        {
            return VariableService.AnalyseAddVariable(param);
        }
    }
}

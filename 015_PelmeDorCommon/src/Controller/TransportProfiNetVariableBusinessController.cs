/*
 * Passes a JArray of variables to the injected service for a bulk update and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class TransportProfiNetVariableBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetVariableBusinessService")]
        public ITransportProfiNetVariableBusinessService VariableService;

        #region Business API

        /// <summary>
        /// Takes a JArray, unlike UpdateVariable on the observer path, which takes a single JToken.
        /// </summary>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter]JArray param)
        {
            VariableService.UpdateVariableList(param);
        }

        #endregion
    }
}

/*
 * Accepts variable updates under "/Business/MBS", either one JToken at a time or a JArray of
 * several, and forwards them unchanged to VariableService.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// TransportMBSVariableBusinessController
    /// </summary>
    [AppController("/Business/MBS")]
    public class TransportMBSVariableBusinessController
    {
        /// <summary>
        /// VariableService
        /// </summary>
        [AppResource("TransportMBSVariableBusinessService")]
        public ITransportMBSVariableBusinessService VariableService;

        /// <summary>
        /// UpdateVariable
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // A single update goes to the service as is, with no validation here.
            VariableService.UpdateVariable(param);
        }

        /// <summary>
        /// UpdateVariableList
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateVariableList")]
        public void UpdateVariableList([AppParameter]JArray param)
        {
            // The parameter is declared as JArray, so callers send an array. How its items are
            // applied, and what an empty array does, is decided by the service.
            VariableService.UpdateVariableList(param);
        }
    }
}

/*
 * Receives a variable update under "/Business/Observer/MBS", the same path as the business MBS
 * update controller. It forwards the update to VariableService; the two controllers differ only in
 * method name and service.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// DataLinkMBSVariableObserverBusinessController
    /// </summary>
    [AppController("/Business/Observer/MBS")]
    public class DataLinkMBSVariableObserverBusinessController
    {
        /// <summary>
        /// VariableService
        /// </summary>
        [AppResource("DataLinkMBSVariableObserverBusinessService")]
        public IDataLinkMBSVariableObserverBusinessService VariableService;

        /// <summary>
        /// UpdateVariable
        /// </summary>
        /// <param name="param">param</param>
        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            // The JToken is passed on without validation and nothing is returned, so success or
            // failure shows only as an exception from the service.
            VariableService.UpdateVariable(param);
        }
    }
}

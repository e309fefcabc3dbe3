/*
 * Forwards a variable group update, as a JToken, to the injected service and returns its bool
 * unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Variable")]
    public class TransportProfiNetVariableGroupBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetVariableGroupBusinessService")]
        public ITransportProfiNetVariableGroupBusinessService GroupService;

        #region Business API

        /// <summary>
        /// Unlike the other update calls here, this one reports a bool, so callers can see the
        /// service's result.
        /// </summary>
        [AppUri("UpdateGroup")]
        public bool UpdateGroup([AppParameter]JToken param)
        {
            return GroupService.UpdateGroup(param);
        }

        #endregion
    }
}

/*
 * Passes a JArray of arguments to the injected service for a bulk update; nothing is returned to
 * the caller.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet")]
    public class TransportProfiNetArgumentBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetArgumentBusinessService")]
        public ITransportProfiNetArgumentBusinessService ArgumentService;

        #region Business API

        /// <summary>
        /// Declares the parameter as a JArray, unlike the single-JToken update calls in the other
        /// controllers.
        /// </summary>
        [AppUri("UpdateArgumentList")]
        public void UpdateArgumentList([AppParameter]JArray param)
        {
            ArgumentService.UpdateArgumentList(param);
        }

        #endregion
    }
}

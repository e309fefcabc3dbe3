/*
 * Returns the JArray of argument groups the injected service builds for a string parameter,
 * passing both through unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ProfiNet/Argument")]
    public class TransportProfiNetArgumentGroupBBusinessController
    {
        /// <summary>
        /// Not assigned in this class; it must be set from the named resource before GetGroupList
        /// is called.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("TransportProfiNetArgumentGroupBBusinessService")]
        public ITransportProfiNetArgumentGroupBBusinessService GroupService;

        #region Business API

        [AppUri("GetGroupList")]
        public JArray GetGroupList([AppParameter]string param)
        {
            return GroupService.GetGroupList(param);
        }

        #endregion
    }
}

/*
 * Returns the JArray of update times from the injected service; the call takes no parameter.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Update")]
    public class ProfiNetUpdateTimeConfigController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetUpdateTimeConfigService")]
        public IProfiNetUpdateTimeConfigService TimeService;

        #region Public API

        /// <summary>
        /// Exposed as "GetTimeList" although the method is GetUpdateTimeList, so callers must use
        /// the attribute name.
        /// </summary>
        [AppUri("GetTimeList")]
        public JArray GetUpdateTimeList()
        {
            return TimeService.GetUpdateTimeList();
        }

        #endregion
    }
}

/*
 * Returns the JArray of update cycles from the injected service; the call takes no parameter.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// Shares this path with the update time controller; their exposed names differ.
    /// </summary>
    [AppController("/Config/ProfiNet/Update")]
    public class ProfiNetUpdateCycleConfigController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetUpdateCycleConfigService")]
        public IProfiNetUpdateCycleConfigService CycleService;

        #region Public API

        [AppUri("GetCycleList")]
        public JArray GetCycleList()
        {
            return CycleService.GetCycleList();
        }

        #endregion
    }
}

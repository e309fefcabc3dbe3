/*
 * Returns the JArray of free positions the injected port sub-module service computes from a JToken
 * parameter, unchanged in both directions.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Port/Sub/Module")]
    public class ProfiNetPortSubModulePositionDConfigController
    {
        /// <summary>
        /// Not assigned here; it must be set from the named resource before GetFreePositionList is
        /// called.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("ProfiNetPortSubModulePositionDConfigService")]
        public IProfiNetPortSubModulePositionDConfigService PositionService;

        #region Public API

        [AppUri("GetFreePositionList")]
        public JArray GetFreePositionList([AppParameter]JToken param)
        {
            return PositionService.GetFreePositionList(param);
        }

        #endregion
    }
}

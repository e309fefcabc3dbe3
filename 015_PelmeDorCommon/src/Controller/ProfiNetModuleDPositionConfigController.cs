/*
 * Returns the JArray of free positions the injected service computes from a JToken parameter,
 * passing both through unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Module")]
    public class ProfiNetModuleDPositionConfigController
    {
        [Mimevan.Tools.App.Local.AppResource("ProfiNetModuleDPositionConfigService")]
        public IProfiNetModuleDPositionConfigService PositionService;

        #region Public API

        /// <summary>
        /// Takes a JToken, while the slave device controller's GetFreePositionList takes a plain
        /// string.
        /// </summary>
        [AppUri("GetFreePositionList")]
        public JArray GetFreePositionList([AppParameter]JToken param)
        {
            return PositionService.GetFreePositionList(param);
        }

        #endregion
    }
}

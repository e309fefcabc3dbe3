/*
 * Offers two lookups on one injected position service, a JArray of free positions and a single
 * free position as a JToken, both from the same kind of string parameter.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/ProfiNet/Slave/Device")]
    public class ProfiNetSlaveDevicePositionConfigController
    {
        /// <summary>
        /// Shared by both calls; if it is null, each of them throws NullReferenceException.
        /// </summary>
        [Mimevan.Tools.App.Local.AppResource("ProfiNetSlaveDevicePositionConfigService")]
        public IProfiNetSlaveDevicePositionConfigService PositionService;

        #region Public API

        [AppUri("GetFreePositionList")]
        public JArray GetFreePositionList([AppParameter]string param)
        {
            return PositionService.GetFreePositionList(param);
        }

        /// <summary>
        /// Takes the same string as GetFreePositionList but returns one JToken; no state links the
        /// two calls here.
        /// </summary>
        [AppUri("GetFreePosition")]
        public JToken GetFreePosition([AppParameter]string param)
        {
            return PositionService.GetFreePosition(param);
        }

        #endregion
    }
}

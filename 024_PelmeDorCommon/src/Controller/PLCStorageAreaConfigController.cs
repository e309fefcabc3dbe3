/*
 * Exposes the generic PLC storage-area list, filtered by a string, and a lookup by name that takes
 * a JToken. Both delegate to AreaService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC")]
    public class PLCStorageAreaConfigController
    {
        /// <summary>
        /// Must be set before any call, or that call throws NullReferenceException.
        /// </summary>
        [AppResource("PLCStorageAreaConfigService")]
        public IPLCStorageAreaConfigService AreaService;

        [AppUri("GetAreaList")]
        public JArray GetAreaList([AppParameter]string param)
        {
            return AreaService.GetAreaList(param);
        }

        /// <summary>
        /// The name arrives as a JToken and is passed on without inspection.
        /// </summary>
        [AppUri("GetAreaByName")]
        public JToken GetAreaByName([AppParameter]JToken param)
        {
            return AreaService.GetAreaByName(param);
        }
    }
}

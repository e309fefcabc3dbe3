/*
 * Exposes the Siemens presentation storage-area list and a lookup of an area by data type. Each
 * forwards directly to AreaService.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens/Presentation")]
    public class PresentationSiemensPLCStorageAreaConfigController
    {
        /// <summary>
        /// Must be non-null before any call, because this class never assigns it.
        /// </summary>
        [AppResource("PresentationSiemensPLCStorageAreaConfigService")]
        public IPresentationSiemensPLCStorageAreaConfigService AreaService;

        [AppUri("GetAreaList")]
        public JArray GetAreaList()
        {
            return AreaService.GetAreaList();
        }

        /// <summary>
        /// The JToken argument goes to the service without any checking.
        /// </summary>
        [AppUri("GetAreaByDataType")]
        public JToken GetAreaByDataType([AppParameter]JToken param)
        {
            return AreaService.GetAreaByDataType(param);
        }
    }
}

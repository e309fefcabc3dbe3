/*
 * Exposes the Mitsubishi presentation storage-area list and a lookup of an area by data type. Both
 * forward to AreaService and return its output unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Mitsubishi/Presentation")]
    public class PresentationMitsubishiPLCStorageAreaConfigController
    {
        /// <summary>
        /// Set from outside this class. Each call throws NullReferenceException until it is
        /// assigned.
        /// </summary>
        [AppResource("PresentationMitsubishiPLCStorageAreaConfigService")]
        public IPresentationMitsubishiPLCStorageAreaConfigService AreaService;

        [AppUri("GetAreaList")]
        public JArray GetAreaList()
        {
            return AreaService.GetAreaList();
        }

        /// <summary>
        /// The data type is passed as a JToken whose shape the service defines.
        /// </summary>
        [AppUri("GetAreaByDataType")]
        public JToken GetAreaByDataType([AppParameter]JToken param)
        {
            return AreaService.GetAreaByDataType(param);
        }
    }
}

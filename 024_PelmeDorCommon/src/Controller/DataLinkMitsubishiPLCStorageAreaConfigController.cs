/*
 * Exposes the Mitsubishi DataLink storage-area list and a lookup by name, both delegating straight
 * to StorageAreaService. The results pass back unmodified.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("Config/PLC/Mitsubishi/DataLink")]
    public class DataLinkMitsubishiPLCStorageAreaConfigController
    {
        /// <summary>
        /// Must be set externally before any call, because this class never assigns it.
        /// </summary>
        [AppResource("DataLinkMitsubishiPLCStorageAreaConfigService")]
        public IDataLinkMitsubishiPLCStorageAreaConfigService StorageAreaService;

        [AppUri("GetStorageAreaList")]
        public JArray GetAreaList()
        {
            return StorageAreaService.GetAreaList();
        }

        /// <summary>
        /// The AppUri name GetStorageAreaByName differs from this method's C# name.
        /// </summary>
        [AppUri("GetStorageAreaByName")]
        public JToken GetAreaByName([AppParameter]string param)
        {
            return StorageAreaService.GetAreaByName(param);
        }
    }
}

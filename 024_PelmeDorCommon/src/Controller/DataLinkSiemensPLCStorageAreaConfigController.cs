/*
 * Exposes the Siemens DataLink storage-area list and a lookup by name, both delegating directly to
 * StorageAreaService. Results are returned unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Config/PLC/Siemens/DataLink")]
    public class DataLinkSiemensPLCStorageAreaConfigController
    {
        /// <summary>
        /// Set from outside this class. It must be non-null before either method runs.
        /// </summary>
        [AppResource("DataLinkSiemensPLCStorageAreaConfigService")]
        public IDataLinkSiemensPLCStorageAreaConfigService StorageAreaService;

        [AppUri("GetStorageAreaList")]
        public JArray GetAreaList()
        {
            return StorageAreaService.GetAreaList();
        }

        /// <summary>
        /// Registered as GetStorageAreaByName although the C# method is GetAreaByName.
        /// </summary>
        [AppUri("GetStorageAreaByName")]
        public JToken GetAreaByName([AppParameter]string param)
        {
            return StorageAreaService.GetAreaByName(param);
        }
    }
}

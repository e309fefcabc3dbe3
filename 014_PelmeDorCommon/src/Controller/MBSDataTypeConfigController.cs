/*
 * Offers three data-type lookups for configuration, all delegated to DataTypeService: the whole
 * list, one entry by name, and one entry by prefix. Nothing is cached, so each call reaches the
 * service. The list comes back as a JArray and each single lookup as a JToken.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSDataTypeConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSDataTypeConfigController
    {
        /// <summary>
        /// DataTypeService
        /// </summary>
        [AppResource("MBSDataTypeConfigService")]
        public IMBSDataTypeConfigService DataTypeService;

        /// <summary>
        /// GetDataTypeList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList()
        {
            // The list is returned exactly as the service builds it.
            return DataTypeService.GetDataTypeList();
        }

        /// <summary>
        /// GetDataTypeByName
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter]string param)
        {
            // Name and prefix lookups both take a plain string. Which entry matches, and what
            // comes back when none does, is decided by the service.
            return DataTypeService.GetDataTypeByName(param);
        }

        /// <summary>
        /// GetDataTypeByPrefix
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetDataTypeByPrefix")]
        public JToken GetDataTypeByPrefix([AppParameter]string param)
        {
            return DataTypeService.GetDataTypeByPrefix(param);
        }
    }
}

/*
 * Serves the property list for configuration by delegating to PropertyService, with no input and
 * no state of its own.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSPropertyConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSPropertyConfigController
    {
        /// <summary>
        /// PropertyService
        /// </summary>
        [AppResource("MBSPropertyConfigService")]
        public IMBSPropertyConfigService PropertyService;

        /// <summary>
        /// GetPropertyList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri("GetPropertyList")]
        public JArray GetPropertyList()
        {
            // Each call reaches the service, and its JArray is passed back as is.
            return PropertyService.GetPropertyList();
        }
    }
}

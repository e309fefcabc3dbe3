/*
 * Serves IO type data for configuration through IOTypeService, either the full list or one entry
 * looked up by value. Its AppUri attributes use the named Name = form.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MBSIOTypeConfigController
    /// </summary>
    [AppController("/Config/MBS")]
    public class MBSIOTypeConfigController
    {
        /// <summary>
        /// IOTypeService
        /// </summary>
        [AppResource("MBSIOTypeConfigService")]
        public IMBSIOTypeConfigService IOTypeService;

        /// <summary>
        /// GetIOTypeList
        /// </summary>
        /// <returns>JArray</returns>
        [AppUri(Name = "GetIOTypeList")]
        public JArray GetIOTypeList()
        {
            // The list is passed on unchanged.
            return IOTypeService.GetIOTypeList();
        }

        /// <summary>
        /// GetIOTypeByValue
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri(Name = "GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter] string param)
        {
            // The value arrives as a string, so any conversion or matching is left to the service.
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}

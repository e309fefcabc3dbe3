/*
 * Looks up IO types under "/Config/MBS/MCGSPro" through IOTypeService, by name or by value, and
 * each lookup returns a single JToken. It shares its path with the MCGSPro data type controller,
 * but the method names differ.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MCGSProMBSIOTypeConfigController
    /// </summary>
    [AppController("/Config/MBS/MCGSPro")]
    public class MCGSProMBSIOTypeConfigController
    {
        /// <summary>
        /// IOTypeService
        /// </summary>
        [AppResource("MCGSProMBSIOTypeConfigService")]
        public IMCGSProMBSIOTypeConfigService IOTypeService;

        /// <summary>
        /// GetIOTypeByName
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetIOTypeByName")]
        public JToken GetIOTypeByName([AppParameter]string param)
        {
            // The name is passed on as is; matching rules live in the service.
            return IOTypeService.GetIOTypeByName(param);
        }

        /// <summary>
        /// GetIOTypeByValue
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetIOTypeByValue")]
        public JToken GetIOTypeByValue([AppParameter]string param)
        {
            // The value stays a string here, so any parsing is left to the service.
            return IOTypeService.GetIOTypeByValue(param);
        }
    }
}

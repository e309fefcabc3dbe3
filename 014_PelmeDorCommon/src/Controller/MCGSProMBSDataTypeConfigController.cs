/*
 * Looks up data types under "/Config/MBS/MCGSPro" through DataTypeService, by name or by value,
 * and each lookup returns one JToken. Unlike the general data type controller, it offers no full
 * list and no prefix lookup.
 */
namespace PelmeDor.Common.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using PelmeDor.Common.Service;

    /// <summary>
    /// MCGSProMBSDataTypeConfigController
    /// </summary>
    [AppController("/Config/MBS/MCGSPro")]
    public class MCGSProMBSDataTypeConfigController
    {
        /// <summary>
        /// DataTypeService
        /// </summary>
        [AppResource("MCGSProMBSDataTypeConfigService")]
        public IMCGSProMBSDataTypeConfigService DataTypeService;

        /// <summary>
        /// GetDataTypeByName
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter]string param)
        {
            // The name string is forwarded unchecked, so the service decides what a missing match
            // returns.
            return DataTypeService.GetDataTypeByName(param);
        }

        /// <summary>
        /// GetDataTypeByValue
        /// </summary>
        /// <param name="param">param</param>
        /// <returns>JToken</returns>
        [AppUri("GetDataTypeByValue")]
        public JToken GetDataTypeByValue([AppParameter]string param)
        {
            // The value arrives as a string, so any conversion happens in the service.
            return DataTypeService.GetDataTypeByValue(param);
        }
    }
}

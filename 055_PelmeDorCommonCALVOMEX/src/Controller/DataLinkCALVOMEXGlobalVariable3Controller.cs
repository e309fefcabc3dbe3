/*
 * Maps four variable write URIs under "/CALVOMEX" to the matching methods of the injected variable
 * service. Each request parameter is passed through unchanged, and nothing is returned to the
 * caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    /// <summary>
    /// Variable writes under "/CALVOMEX". The refresh controller's UpdateVariable lives under
    /// "/CALVOMEX/Refresh" instead.
    /// </summary>
    [AppController("/CALVOMEX")]
    public class DataLinkCALVOMEXGlobalVariable3Controller
    {
        /// <summary>
        /// Filled by resource name with no null check, so if it stays unset every endpoint below
        /// throws on its first call.
        /// </summary>
        [AppResource("DataLinkCALVOMEXGlobalVariable3Service")]
        public IDataLinkCALVOMEXGlobalVariable3Service VariableService;

        [AppUri("AddVariable")]
        public void AddVariable([AppParameter] JToken param)
        {
            VariableService.AddVariable(param);
        }

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter] JToken param)
        {
            VariableService.UpdateVariable(param);
        }

        [AppUri("UpdateVariableWithDataType")]
        public void UpdateVariableWithDataType([AppParameter] JToken param)
        {
            VariableService.UpdateVariableWithDataType(param);
        }

        /// <summary>
        /// Takes the data id as a plain string, unlike the other three writes, which take a JToken.
        /// </summary>
        [AppUri("DeleteVariableByDataId")]
        public void DeleteVariableByDataId([AppParameter] string param)
        {
            VariableService.DeleteVariableByDataId(param);
        }
    }
}

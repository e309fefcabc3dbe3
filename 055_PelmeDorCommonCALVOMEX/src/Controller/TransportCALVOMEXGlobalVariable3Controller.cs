/*
 * Serves read-only variable lookups under "/CALVOMEX" by id, data id or name. Each returns
 * whatever JToken the injected variable service yields, which is null when the lookup fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.CALVOMEX.Service;

namespace PelmeDor.Common.CALVOMEX.Controller
{
    [AppController("/CALVOMEX")]
    public class TransportCALVOMEXGlobalVariable3Controller
    {
        [AppResource("TransportCALVOMEXGlobalVariable3Service")]
        public ITransportCALVOMEXGlobalVariable3Service VariableService;

        /// <summary>
        /// Binds the parameter as an int, unlike the two string lookups below.
        /// </summary>
        [AppUri("GetVariableById")]
        public JToken GetVariableById([AppParameter] int param)
        {
            return VariableService.GetVariableById(param);
        }

        [AppUri("GetVariableByDataId")]
        public JToken GetVariableByDataId([AppParameter] string param)
        {
            return VariableService.GetVariableByDataId(param);
        }

        [AppUri("GetVariableByName")]
        public JToken GetVariableByName([AppParameter] string param)
        {
            return VariableService.GetVariableByName(param);
        }
    }
}

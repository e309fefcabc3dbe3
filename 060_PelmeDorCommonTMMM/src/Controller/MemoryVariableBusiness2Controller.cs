/*
 * Answers variable queries under /TMMM2 by forwarding the string parameter to
 * IMemoryVariableBusiness2Service and returning its JSON result as is.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
    [AppController("/TMMM2")]
    public class MemoryVariableBusiness2Controller
    {
        [AppResource("MemoryVariableBusiness2Service")]
        public IMemoryVariableBusiness2Service VariableService;

        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]string param)
        {
            return VariableService.GetVariableList(param);
        }

        [AppUri("GetVariableByDataId")]
        public JToken GetVariableByDataId([AppParameter]string param)
        {
            return VariableService.GetVariableByDataId(param);
        }

        /// <summary>
        /// Calls GetVariableList, the same service method as the GetVariableList action, so both
        /// routes give the same result for the same parameter.
        /// </summary>
        [AppUri("GetVariableListByParentId")]
        public JArray GetVariableListByParentId([AppParameter]string param)
        {
            return VariableService.GetVariableList(param);
        }
    }
}

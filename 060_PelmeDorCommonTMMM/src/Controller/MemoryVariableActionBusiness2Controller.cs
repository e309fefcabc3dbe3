/*
 * Adds and removes variables through IMemoryVariableActionBusiness2Service. Its AppendVariable and
 * DeleteVariable names differ from the query actions declared under the same /TMMM2 prefix.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.TMMM.Service;

namespace PelmeDor.Common.TMMM.Controller
{
    [AppController("/TMMM2")]
    public class MemoryVariableActionBusiness2Controller
    {
        [AppResource("MemoryVariableActionBusiness2Service")]
        public IMemoryVariableActionBusiness2Service VariableService;

        [AppUri("AppendVariable")]
        public string AppendVariable([AppParameter]JToken param)
        {
            return VariableService.AppendVariable(param);
        }

        [AppUri("DeleteVariable")]
        public void DeleteVariable([AppParameter]string param)
        {
            VariableService.DeleteVariable(param);
        }
    }
}

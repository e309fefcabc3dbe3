/*
 * Hands an import request for ModBus variables to the business service and returns its JArray as
 * is; the controller does no checking of the JToken parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ModBus")]
    public class ImportModBusVariableBusinessController
    {
        [AppResource("ImportModBusVariableBusinessService")]
        public IImportModBusVariableBusinessService VariableService;

        [AppUri("ImportVariableList")]
        public JArray ImportVariableList([AppParameter]JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}

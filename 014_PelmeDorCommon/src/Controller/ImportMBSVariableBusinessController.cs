/*
 * Relays the JSON token sent to the ImportVariableList URI under /Business/MBS to the import
 * service and returns its JArray unchanged to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/MBS")]
    public class ImportMBSVariableBusinessController
    {
        [AppResource("ImportMBSVariableBusinessService")]
        public IImportMBSVariableBusinessService VariableService;

        [AppUri("ImportVariableList")]
        public JArray ImportVariableList([AppParameter()] JToken param)
        {
            return VariableService.ImportVariableList(param);
        }
    }
}

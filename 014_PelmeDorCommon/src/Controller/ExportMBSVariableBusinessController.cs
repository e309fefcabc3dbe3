/*
 * Relays the JSON token sent to the ExportVariableList URI under /Business/MBS to the export
 * service; the method returns nothing, so any output is produced by the service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/MBS")]
    public class ExportMBSVariableBusinessController
    {
        [AppResource("ExportMBSVariableBusinessService")]
        public IExportMBSVariableBusinessService VariableService;

        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter()] JToken param)
        {
            VariableService.ExportVariableList(param);
        }

    }
}

/*
 * Passes an export request for the ModBus variable list to the business service and returns
 * nothing, so the caller gets no result value from this controller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    [AppController("/Business/ModBus")]
    public class ExportModBusVariableBusinessController
    {
        [AppResource("ExportModBusVariableBusinessService")]
        public IExportModBusVariableBusinessService VariableService;

        [AppUri("ExportVariableList")]
        public void ExportVariableList([AppParameter]JToken param)
        {
            VariableService.ExportVariableList(param);
        }
    }
}

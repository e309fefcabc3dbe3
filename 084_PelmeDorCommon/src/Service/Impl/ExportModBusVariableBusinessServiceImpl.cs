/*
 * Forwards a JSON export request to the ExportModBusVariableService resource and returns nothing.
 * If the VariableService field is null, the call throws NullReferenceException.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl {

    [AppService(Name = "ExportModBusVariableBusinessService", Type = typeof(IExportModBusVariableBusinessService))]
    public class ExportModBusVariableBusinessServiceImpl : IExportModBusVariableBusinessService {

        [AppResource("ExportModBusVariableService")]
        public IExportModBusVariableService VariableService;

        public void ExportVariableList(JToken param) {

            this.VariableService.ExportVariableList(param);
        }
    }
}

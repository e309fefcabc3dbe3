/*
 * Forwards a JSON import request to the ImportModBusVariableService resource and returns the JSON
 * array it produces as it is. If the VariableService field is null, the call throws.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl {

    [AppService(Name = "ImportModBusVariableBusinessService", Type = typeof(IImportModBusVariableBusinessService))]
    public class ImportModBusVariableBusinessServiceImpl : IImportModBusVariableBusinessService {

        [AppResource("ImportModBusVariableService")]
        public IImportModBusVariableService VariableService;

        public JArray ImportVariableList(JToken param) {

            return this.VariableService.ImportVariableList(param);
        }
    }
}

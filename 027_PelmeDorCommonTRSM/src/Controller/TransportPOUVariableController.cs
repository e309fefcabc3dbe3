/*
 * Has the same pass-through shape as the program variable controller, but for POU variables.
 * VariableService must be set before GetVariableList, which returns its JArray as is.
 */
using PelmeDor.Common.TRSM.Service;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/TRSM/POU")]
    public class TransportPOUVariableController {

        [AppResource("TransportPOUVariableService")]
        public ITransportPOUVariableService VariableService;

        [AppUri("GetVariableList")]
        public JArray GetVariableList() {
            return VariableService.GetVariableList();
        }
    }
}

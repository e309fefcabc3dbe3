/*
 * Passes the variable-list request to VariableService and returns its JArray unchanged. Nothing
 * here assigns that field, so it must be set before any call.
 */
using PelmeDor.Common.TRSM.Service;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Controller {
    [AppController("/TRSM/Program")]
    public class PresentationProgramVariableController {

        [AppResource("PresentationProgramVariableService")]
        public IPresentationProgramVariableService VariableService;

        [AppUri("GetVariableList")]
        public JArray GetVariableList() {
            return VariableService.GetVariableList();
        }

    }
}

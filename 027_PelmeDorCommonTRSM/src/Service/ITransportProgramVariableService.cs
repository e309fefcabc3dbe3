/*
 * Program-level counterpart of the POU transport contract, also returning a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface ITransportProgramVariableService {
        JArray GetVariableList();
    }
}

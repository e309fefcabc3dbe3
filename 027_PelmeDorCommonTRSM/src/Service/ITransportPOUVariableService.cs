/*
 * TransportPOUVariableController returns this JArray to its caller without change.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface ITransportPOUVariableService {
        JArray GetVariableList();
    }
}

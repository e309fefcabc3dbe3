/*
 * PresentationProgramVariableController returns this method's JArray to its caller without change.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface IPresentationProgramVariableService {
        JArray GetVariableList();
    }
}

/*
 * Mirrors the POU variable contract, returning program variables as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface IDataLinkProgramVariableService {
        JArray GetVariableList();
    }
}

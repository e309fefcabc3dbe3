/*
 * Single-method contract; implementers choose what each JArray element holds.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface IDataLinkPOUVariableService {
        JArray GetVariableList();
    }
}

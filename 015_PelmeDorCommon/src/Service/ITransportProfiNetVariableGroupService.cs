/*
 * Declares a group update that takes a JToken and returns a bool result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service {

    public interface ITransportProfiNetVariableGroupService {

        bool UpdateGroup(JToken param);
    }
}

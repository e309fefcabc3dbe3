/*
 * Declares two void updates, one taking a JArray of variables and one a single JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service {

    public interface ITransportProfiNetVariableService {

        void UpdateVariableList(JArray param);

        void UpdateVariable(JToken param);
    }
}

/*
 * Defines a single void module update that receives a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service {

    public interface ITransportProfiNetSubModuleService {

        void UpdateModule(JToken param);
    }
}

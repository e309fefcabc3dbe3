/*
 * Declares a single void module update that takes a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetModuleService
    {
        void UpdateModule(JToken param);
    }
}

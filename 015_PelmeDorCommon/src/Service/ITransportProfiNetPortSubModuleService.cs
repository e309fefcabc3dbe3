/*
 * Declares a single void module update that takes a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetPortSubModuleService
    {
        void UpdateModule(JToken param);
    }
}

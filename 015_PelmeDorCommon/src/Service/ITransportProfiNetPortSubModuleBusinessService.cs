/*
 * Defines one void update method whose only input is a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetPortSubModuleBusinessService
    {
        void UpdateModule(JToken param);
    }
}

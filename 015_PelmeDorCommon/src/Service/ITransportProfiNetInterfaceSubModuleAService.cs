/*
 * Defines one method that takes a JToken and returns another JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetInterfaceSubModuleAService
    {
        JToken GetModule(JToken param);
    }
}

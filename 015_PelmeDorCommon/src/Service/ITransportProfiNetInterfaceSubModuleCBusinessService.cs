/*
 * Defines one method that takes a string and returns a single JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetInterfaceSubModuleCBusinessService
    {
        JToken GetModule(string param);
    }
}

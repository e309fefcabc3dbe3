/*
 * Declares a single lookup from a string argument to a JToken result.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetInterfaceSubModuleCService
    {
        JToken GetModule(string param);
    }
}

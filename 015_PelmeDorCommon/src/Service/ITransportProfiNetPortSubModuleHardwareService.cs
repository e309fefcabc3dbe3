/*
 * Declares a lookup that turns a string argument into one JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetPortSubModuleHardwareService
    {
        JToken GetModule(string param);
    }
}

/*
 * Declares one lookup that turns a string argument into a JArray of results.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetInterfaceSubModuleBBusinessService
    {
        JArray GetModuleList(string param);
    }
}

/*
 * Exposes a single method that maps a string to a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetInterfaceSubModuleBService
    {
        JArray GetModuleList(string param);
    }
}

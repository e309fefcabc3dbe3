/*
 * Declares two lookups: a module list by a string, and a single module by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetModuleViewService
    {
        JArray GetModuleList(string param);
        JToken GetModule(string param);
    }
}

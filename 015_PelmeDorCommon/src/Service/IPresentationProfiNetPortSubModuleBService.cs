/*
 * Declares two lookups: a module list by a string, and a single module by a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetPortSubModuleBService
    {
        JArray GetModuleList(string param);
        JToken GetModule(JToken param);
    }
}

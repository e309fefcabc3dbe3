/*
 * Declares the module operations: an add that returns a string, deletion and single fetch by
 * string, and a list fetch that takes a token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSubModuleService
    {
        string AddModule(JToken param);
        void DeleteModule(string param);
        JToken GetModule(string param);
        JArray GetModuleList(JToken param);
    }
}

/*
 * Declares the module operations: an add that returns a string, deletion by string, and fetching
 * of one module or a list by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetModuleService
    {
        string AddModule(JToken param);
        void DeleteModule(string param);
        JToken GetModule(string param);
        JArray GetModuleList(string param);
    }
}

/*
 * Declares a lookup that returns a JSON array of modules for a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetPortSubModuleBBusinessService
    {
        JArray GetModuleList(string param);
    }
}

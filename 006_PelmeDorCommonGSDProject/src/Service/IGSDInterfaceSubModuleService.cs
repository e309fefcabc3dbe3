/*
 * Declares create, read and delete operations for interface submodules, with lookups by a string
 * argument or by a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDInterfaceSubModuleService
    {
        string AddModule(JToken param);

        JArray GetModuleList(string param);

        JToken GetModule(string param);
        JToken GetModuleByGSDId(JToken param);

        void DeleteModule(string param);
    }
}

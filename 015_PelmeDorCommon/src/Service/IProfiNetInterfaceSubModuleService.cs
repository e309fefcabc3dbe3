/*
 * Declares the module operations: an add that returns a string, an update by token, deletion of
 * one module, by parent id, or of a list by parent id, and fetching of one module, by parent id,
 * or of a list.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetInterfaceSubModuleService
    {
        string AddModule(JToken param);
        void UpdateModule(JToken param);
        void DeleteModule(string param);
        void DeleteModuleByParentId(string param);
        void DeleteModuleListByParentId(string param);
        JToken GetModule(string param);
        JToken GetModuleByParentId(string param);
        JArray GetModuleList(string param);
    }
}

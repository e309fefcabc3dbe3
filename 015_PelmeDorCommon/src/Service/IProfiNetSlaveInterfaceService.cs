/*
 * Declares the interface operations: an add that returns a string, updates directly or by parent
 * id from tokens, and deletion and fetching by string or by parent id string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveInterfaceService
    {
        string AddInterface(JToken param);
        void UpdateInterface(JToken param);
        void UpdateInterfaceByParentId(JToken param);
        void DeleteInterface(string param);
        void DeleteInterfaceByParentId(string param);
        JToken GetInterface(string param);
        JToken GetInterfaceByParentId(string param);
    }
}

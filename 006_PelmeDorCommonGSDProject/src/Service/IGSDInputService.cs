/*
 * Declares adding input entries, reading them directly or by a parent string, and deleting them.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDInputService
    {
        string AddInput(JToken param);
        JToken GetInput(string param);
        JToken GetInputByParentId(string param);
        void DeleteInput(string param);
    }
}

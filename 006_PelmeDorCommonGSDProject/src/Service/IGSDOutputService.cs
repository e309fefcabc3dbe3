/*
 * Declares adding output entries, reading them directly or by a parent string, and deleting them.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDOutputService
    {
        string AddOutput(JToken param);
        JToken GetOutput(string param);
        JToken GetOutputByParentId(string param);
        void DeleteOutput(string param);
    }
}

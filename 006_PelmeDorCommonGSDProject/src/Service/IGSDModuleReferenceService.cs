/*
 * Declares adding module references, listing or deleting them by string, and a single lookup by
 * JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDModuleReferenceService
    {
        string AddReference(JToken param);

        JArray GetReferenceList(string param);

        void DeleteReferenceList(string param);

        JToken GetReferenceByGSDId(JToken param);
    }
}

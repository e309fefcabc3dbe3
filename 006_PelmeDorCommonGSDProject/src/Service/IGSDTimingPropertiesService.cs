/*
 * Declares adding timing properties and reading or deleting them by a string parent argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDTimingPropertiesService
    {
        string AddProperties(JToken param);

        JToken GetPropertiesByParentId(string param);

        void DeletePropertiesByParentId(string param);
    }
}

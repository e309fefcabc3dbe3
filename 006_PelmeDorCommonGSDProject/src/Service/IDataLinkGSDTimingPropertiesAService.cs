/*
 * Declares one void operation adding a properties token together with a parameter token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDTimingPropertiesAService
    {
        void AddProperties(JToken addPropertiesParam, JToken propertiesJToken);
    }
}

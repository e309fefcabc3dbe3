/*
 * Declares resolving a category from a reference given as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDCategoryBService
    {
        JToken GetCategoryByReference(JToken param);
    }
}

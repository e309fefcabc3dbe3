/*
 * Declares finding a category reference as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDCategoryReferenceService
    {
        JToken GetReferenceByCategory(JToken param);
    }
}

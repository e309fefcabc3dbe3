/*
 * Declares reading a category as a JToken from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDCategoryAService
    {
        JToken GetCategory(JToken param);
    }
}

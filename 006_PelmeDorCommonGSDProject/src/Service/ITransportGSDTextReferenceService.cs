/*
 * Declares finding a text reference by category from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDTextReferenceService
    {
        JToken GetReferenceByCategory(JToken param);
    }
}

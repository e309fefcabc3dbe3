/*
 * Declares listing data length references by category from a JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface ITransportGSDDataLengthReferenceAService
    {
        JArray GetReferenceListByCategory(JToken param);
    }
}

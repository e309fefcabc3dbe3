/*
 * Declares adding values either as a JArray batch or as one JToken, each paired with a parameter
 * token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDValueAService
    {
        void AddValueList(JToken addValueListParam, JArray valueJArray);
        void AddValue(JToken addValueParam, JToken valueJToken);
    }
}

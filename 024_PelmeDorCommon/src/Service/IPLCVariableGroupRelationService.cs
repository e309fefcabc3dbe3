/*
 * Declares variable-group relation operations. AddRelation returns a string, and it and
 * UpdateRelation take a JToken while every other member takes a string. Lookups by variable id
 * return one JToken, and lookups by group id return a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPLCVariableGroupRelationService
    {
        string AddRelation(JToken param);
        void UpdateRelation(JToken param);
        void DeleteRelation(string param);
        void DeleteRelationByVariableId(string param);
        void DeleteRelationListByGroupId(string param);
        JToken GetRelation(string param);
        JToken GetRelationByVariableId(string param);
        JArray GetRelationListByGroupId(string param);
    }
}

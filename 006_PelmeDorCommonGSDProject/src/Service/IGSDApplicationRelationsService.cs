/*
 * Declares adding relations from a JToken with a string result, plus lookup and deletion by a
 * string argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IGSDApplicationRelationsService
    {
        string AddRelations(JToken param);

        JToken GetRelationsByParentId(string param);

        void DeleteRelations(string param);
    }
}

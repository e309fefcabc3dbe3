/*
 * Declares two delete operations: one takes a string parameter, the other a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableGroupBService
    {
        void DeleteGroupList(string param);
        void DeleteGroup(JToken param);
    }
}

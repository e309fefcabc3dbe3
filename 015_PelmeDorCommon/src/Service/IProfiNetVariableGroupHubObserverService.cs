/*
 * Declares one void name update by parent id that takes a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupHubObserverService
    {
        void UpdateNameByParentId(JToken param);
    }
}

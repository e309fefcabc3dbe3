/*
 * Declares one void hub update by parent id that takes a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupHubBusinessObserverService
    {
        void UpdateHubByParentId(JToken param);
    }
}

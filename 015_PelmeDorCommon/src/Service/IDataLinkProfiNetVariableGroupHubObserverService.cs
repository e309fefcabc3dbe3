/*
 * Declares one void operation that updates a hub by parent id from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableGroupHubObserverService
    {
        void UpdateHubByParentId(JToken param);
    }
}

/*
 * Declares a void hub update by parent id. Its signature matches the observer contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableGroupHubRefreshService
    {
        void UpdateHubByParentId(JToken param);
    }
}

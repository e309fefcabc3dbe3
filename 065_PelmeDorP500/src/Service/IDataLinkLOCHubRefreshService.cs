/*
 * UpdateHubByParentId takes a JSON token and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkLOCHubRefreshService
    {
        void UpdateHubByParentId(JToken param);
    }
}

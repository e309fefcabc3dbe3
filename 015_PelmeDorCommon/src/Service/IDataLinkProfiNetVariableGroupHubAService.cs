/*
 * Declares a single operation that adds a hub from a parameter token and an array of groups.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IDataLinkProfiNetVariableGroupHubAService
    {
        void AddHub(JToken addHubParam, JArray groupJArray);
    }
}

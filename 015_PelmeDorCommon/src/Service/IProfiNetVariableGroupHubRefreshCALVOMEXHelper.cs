/*
 * Declares one void group update that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupHubRefreshCALVOMEXHelper
    {
        void UpdateGroup(JToken param);
    }
}

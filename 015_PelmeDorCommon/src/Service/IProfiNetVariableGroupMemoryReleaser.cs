/*
 * Declares a void group deletion driven by a JSON token, not a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupMemoryReleaser
    {
        void DeleteGroup(JToken param);
    }
}

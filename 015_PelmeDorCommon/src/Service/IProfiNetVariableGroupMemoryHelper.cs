/*
 * Declares adding a group from a JSON token; the call returns a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetVariableGroupMemoryHelper
    {
        string AddGroup(JToken param);
    }
}

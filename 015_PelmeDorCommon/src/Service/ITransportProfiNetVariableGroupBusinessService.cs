/*
 * Defines one group update that takes a JToken and reports the outcome as a bool.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetVariableGroupBusinessService
    {
        bool UpdateGroup(JToken param);
    }
}

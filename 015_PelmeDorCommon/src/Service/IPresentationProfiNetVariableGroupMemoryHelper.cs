/*
 * Declares two operations: a group lookup by token, and an integer absolute address computed from
 * a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetVariableGroupMemoryHelper
    {
        JToken GetGroup(JToken param);
        int GetAbsoluteAddress(string param);
    }
}

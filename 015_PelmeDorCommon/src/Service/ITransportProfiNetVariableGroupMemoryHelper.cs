/*
 * Declares four members: two map a string to an int address, one returns a group JToken, and one
 * moves a group.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ITransportProfiNetVariableGroupMemoryHelper
    {
        int GetRootAbsoluteAddress(string param);

        JToken GetGroup(JToken param);

        int GetAbsoluteAddress(string param);

        void MoveGroup(JToken param);
    }
}

/*
 * Declares a parameterless GetVariableList that returns a JArray of entries.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISystemVariableHardwareService
    {
        JArray GetVariableList();
    }
}

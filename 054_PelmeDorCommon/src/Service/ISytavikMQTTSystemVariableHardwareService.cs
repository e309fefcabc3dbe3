/*
 * Declares one parameterless call that returns a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface ISytavikMQTTSystemVariableHardwareService
    {
        JArray GetVariableList();
    }
}

/*
 * Looks up variable configuration from JSON, as a list or as one variable.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelVariableConfigService
    {
        JArray GetVariableList(JToken param);
        JToken GetVariable(JToken param);
    }
}

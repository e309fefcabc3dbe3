/*
 * Declares a list query and a single-item query for channel variables, both driven by JSON.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface IChannelVariableConfigService
    {
        JArray GetVariableList(JToken param);

        JToken GetVariable(JToken param);
    }
}

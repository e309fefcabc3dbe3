/*
 * Exposes channel variable lookups on the same /Config/Channel route as the channel type
 * endpoints. The JSON parameter goes straight through to the variable service, and its result
 * comes back unchanged.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using ValriNia.P500.Service;
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Controller
{
    [AppController("/Config/Channel")]
    public class ChannelVariableConfigController
    {

        /// <summary>
        /// Resolved by resource name; both endpoints rely on it being set.
        /// </summary>
        [AppResource("ChannelVariableConfigService")]
        public IChannelVariableConfigService VariableService;

        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]JToken param)
        {
            return this.VariableService.GetVariableList(param);
        }

        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]JToken param)
        {
            return this.VariableService.GetVariable(param);
        }
    }
}

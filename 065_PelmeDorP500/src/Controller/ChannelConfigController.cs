/*
 * Maps the /Config/Channel routes onto three injected services: channel type lookups, channel
 * variable lookups and group name generation. Each route passes its parameter through unchanged
 * and returns the service's JSON result, adding no checks of its own.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Configuration routes of the channels: channel types, channel variables and group names.
    /// </summary>
    [AppController("/Config/Channel")]
    public class ChannelConfigController
    {
        [AppResource("ChannelTypeConfigService")]
        public IChannelTypeConfigService ChannelTypeConfigService;

        [AppResource("ChannelVariableConfigService")]
        public IChannelVariableConfigService ChannelVariableConfigService;

        [AppResource("ChannelGroupNameGenerator")]
        public IChannelGroupNameGenerator ChannelGroupNameGenerator;

        /// <summary>
        /// Single lookups return a token and list lookups a JArray; what the parameter must contain
        /// is decided by the service.
        /// </summary>
        [AppUri("GetChannelType")]
        public JToken GetChannelType([AppParameter]JToken param)
        {
            return ChannelTypeConfigService.GetChannelType(param);
        }

        [AppUri("GetChannelTypeList")]
        public JArray GetChannelTypeList([AppParameter]JToken param)
        {
            return ChannelTypeConfigService.GetChannelTypeList(param);
        }

        [AppUri("GetVariable")]
        public JToken GetVariable([AppParameter]JToken param)
        {
            return ChannelVariableConfigService.GetVariable(param);
        }

        [AppUri("GetVariableList")]
        public JArray GetVariableList([AppParameter]JToken param)
        {
            return ChannelVariableConfigService.GetVariableList(param);
        }

        /// <summary>
        /// The nested path Group/Name/Generate reaches the name generator's Generate call, and the
        /// result comes back as a JSON token rather than a plain string.
        /// </summary>
        [AppUri("Group/Name/Generate")]
        public JToken GroupNameGenerate([AppParameter]JToken param)
        {
            return ChannelGroupNameGenerator.Generate(param);
        }
    }
}

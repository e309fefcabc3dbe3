/*
 * Forwards 'UpdateChannelList' under '/Actuator/Channel/Default' to the injected default channel
 * actuator. Unlike the DI510 route, the parameter is bound as a JArray rather than any JToken.
 */
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500.Actuator
{
    [AppController("/Actuator/Channel/Default")]
    public class UpdateDefaultChannelListActuateController
    {
        [AppResource("UpdateDefaultChannelListActuator")]
        public IUpdateDefaultChannelListActuator ChannelService;

        [AppUri("UpdateChannelList")]
        public void UpdateChannelList([AppParameter]JArray param)
        {
            ChannelService.UpdateChannelList(param);
        }
    }
}

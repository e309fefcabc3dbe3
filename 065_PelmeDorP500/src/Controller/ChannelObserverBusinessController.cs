/*
 * Routes /Business/Observer/Channel requests to three injected business services for channels,
 * channel variables and channel groups. Each route passes its JSON parameter unchanged and returns
 * nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Business routes of the channel observers (renames and OPC flags checked against the global variables).
    /// </summary>
    [AppController("/Business/Observer/Channel")]
    public class ChannelObserverBusinessController
    {
        [AppResource("ChannelObserverBusinessService")]
        public IChannelObserverBusinessService ChannelObserverBusinessService;

        [AppResource("ChannelVariableObserverBusinessService")]
        public IChannelVariableObserverBusinessService ChannelVariableObserverBusinessService;

        [AppResource("ChannelGroupObserverBusinessService")]
        public IChannelGroupObserverBusinessService ChannelGroupObserverBusinessService;

        [AppUri("UpdateChannel")]
        public void UpdateChannel([AppParameter]JToken param)
        {
            ChannelObserverBusinessService.UpdateChannel(param);
        }

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            ChannelVariableObserverBusinessService.UpdateVariable(param);
        }

        /// <summary>
        /// This group route updates the module, while the group route of the /Observer/Channel
        /// controller updates the name, so the two prefixes reach different operations.
        /// </summary>
        [AppUri("Group/UpdateModule")]
        public void GroupUpdateModule([AppParameter]JToken param)
        {
            ChannelGroupObserverBusinessService.UpdateModule(param);
        }
    }
}

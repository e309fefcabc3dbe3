/*
 * Routes /Observer/Channel requests to injected observer services for channels, variables and
 * groups; each route forwards its JSON parameter and returns nothing to the caller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Database routes of the channel observers.
    /// </summary>
    [AppController("/Observer/Channel")]
    public class ChannelObserverController
    {
        [AppResource("ChannelObserverService")]
        public IChannelObserverService ChannelObserverService;

        [AppResource("ChannelVariableObserverService")]
        public IChannelVariableObserverService ChannelVariableObserverService;

        [AppResource("ChannelGroupObserverService")]
        public IChannelGroupObserverService ChannelGroupObserverService;

        [AppUri("UpdateChannel")]
        public void UpdateChannel([AppParameter]JToken param)
        {
            ChannelObserverService.UpdateChannel(param);
        }

        [AppUri("UpdateVariable")]
        public void UpdateVariable([AppParameter]JToken param)
        {
            ChannelVariableObserverService.UpdateVariable(param);
        }

        /// <summary>
        /// Group/UpdateName is the only nested path here, and it reaches the group observer
        /// service's UpdateName.
        /// </summary>
        [AppUri("Group/UpdateName")]
        public void GroupUpdateName([AppParameter]JToken param)
        {
            ChannelGroupObserverService.UpdateName(param);
        }
    }
}

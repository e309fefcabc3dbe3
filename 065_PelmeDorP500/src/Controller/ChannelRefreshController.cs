/*
 * Maps /Refresh routes to four injected refresh services: three under Channel/ for channels,
 * groups and variables, and one under LOC/ for loop controllers. Each route forwards its JSON
 * parameter and returns nothing, so a caller gets no result from the refresh.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Database routes that rename channels, groups, variables and loop controllers after their parent is renamed.
    /// </summary>
    [AppController("/Refresh")]
    public class ChannelRefreshController
    {
        [AppResource("ChannelRefreshService")]
        public IChannelRefreshService ChannelRefreshService;

        [AppResource("ChannelGroupRefreshService")]
        public IChannelGroupRefreshService ChannelGroupRefreshService;

        [AppResource("ChannelVariableRefreshService")]
        public IChannelVariableRefreshService ChannelVariableRefreshService;

        [AppResource("LOCRefreshService")]
        public ILOCRefreshService LOCRefreshService;

        /// <summary>
        /// Each path's last segment matches the service method it calls, which makes a new route
        /// easy to line up with its service.
        /// </summary>
        [AppUri("Channel/UpdateChannel")]
        public void ChannelUpdateChannel([AppParameter]JToken param)
        {
            ChannelRefreshService.UpdateChannel(param);
        }

        [AppUri("Channel/UpdateGroup")]
        public void ChannelUpdateGroup([AppParameter]JToken param)
        {
            ChannelGroupRefreshService.UpdateGroup(param);
        }

        [AppUri("Channel/UpdateVariable")]
        public void ChannelUpdateVariable([AppParameter]JToken param)
        {
            ChannelVariableRefreshService.UpdateVariable(param);
        }

        /// <summary>
        /// The LOC route shares the /Refresh prefix with the channel routes but uses its own
        /// service.
        /// </summary>
        [AppUri("LOC/UpdateLOC")]
        public void LOCUpdateLOC([AppParameter]JToken param)
        {
            LOCRefreshService.UpdateLOC(param);
        }
    }
}

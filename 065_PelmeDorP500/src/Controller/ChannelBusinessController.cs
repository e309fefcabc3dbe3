/*
 * Exposes the channel list business routes under /Business/Channel; each route passes its request
 * parameter straight to the injected default or DI510 service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    /// <summary>
    /// Business routes of the channel lists, DI510 and default groups.
    /// </summary>
    [AppController("/Business/Channel")]
    public class ChannelBusinessController
    {
        [AppResource("DefaultChannelBusinessService")]
        public IDefaultChannelBusinessService DefaultChannelBusinessService;

        [AppResource("DI510ChannelBusinessService")]
        public IDI510ChannelBusinessService DI510ChannelBusinessService;

        /// <summary>
        /// The default route accepts only a JSON array of channels, while the DI510 route accepts
        /// any token and leaves its shape to the service.
        /// </summary>
        [AppUri("Default/UpdateChannelList")]
        public void DefaultUpdateChannelList([AppParameter]JArray param)
        {
            DefaultChannelBusinessService.UpdateChannelList(param);
        }

        [AppUri("DI510/UpdateChannelList")]
        public void DI510UpdateChannelList([AppParameter]JToken param)
        {
            DI510ChannelBusinessService.UpdateChannelList(param);
        }
    }
}

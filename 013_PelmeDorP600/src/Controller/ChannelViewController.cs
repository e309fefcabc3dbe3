/*
 * Exposes "GetChannelList" under "/View/Channel", the same route prefix as the group view
 * controller, and returns the view service's channel array unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/View/Channel")]
    public class ChannelViewController
    {
        [AppResource("ChannelViewService")]
        public IChannelViewService ChannelService;

        [AppUri("GetChannelList")]
        public JArray GetChannelList([AppParameter] string param)
        {
            return ChannelService.GetChannelList(param);
        }
    }
}

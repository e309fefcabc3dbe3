/*
 * Exposes the channel group list at URI "GetGroupList" under route "/View/Channel". It passes the
 * string parameter straight to the view service and returns that service's array.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/View/Channel")]
    public class ChannelGroupViewController
    {
        [AppResource("ChannelGroupViewService")]
        public IChannelGroupViewService ModuleService;

        [AppUri("GetGroupList")]
        public JArray GetModuleList([AppParameter] string param)
        {
            return ModuleService.GetModuleList(param);
        }
    }
}

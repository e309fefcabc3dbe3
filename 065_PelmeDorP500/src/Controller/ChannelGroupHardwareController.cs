/*
 * Exposes read-only channel group queries under '/Hardware/ChannelGroup', delegating to
 * ChannelGroupHardwareService. GetGroupList takes no parameter, unlike the '/Channel' group list,
 * which takes a string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P500.Service;

namespace PelmeDor.P500.Controller
{
    [AppController("/Hardware/ChannelGroup")]
    public class ChannelGroupHardwareController
    {
        [AppResource("ChannelGroupHardwareService")]
        public IChannelGroupHardwareService GroupService;

        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            return GroupService.GetGroupList();
        }

        [AppUri("GetGroup")]
        public JToken GetGroup([AppParameter]string param)
        {
            return GroupService.GetGroup(param);
        }
    }
}

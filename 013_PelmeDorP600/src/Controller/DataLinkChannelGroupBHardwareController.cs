/*
 * Serves "GetGroupList" under "/Hardware/Channel" with no parameter. It returns the group array
 * from the injected group service unchanged, and it shares its route prefix with the A hardware
 * controller.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Hardware/Channel")]
    public class DataLinkChannelGroupBHardwareController
    {
        [AppResource("DataLinkChannelGroupBHardwareService")]
        public IDataLinkChannelGroupBHardwareService GroupService;

        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            return GroupService.GetGroupList();
        }
    }
}

/*
 * Serves GetModuleList under /Hardware/LOC/Custom, a path shared with the LOC hardware controller,
 * returning the JSON array the LOC channel-group service builds for the string parameter.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using PelmeDor.P500.Service;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Controller
{
    [AppController("/Hardware/LOC/Custom")]
    public class CustomLOCChannelGroupHardwareController
    {
        [AppResource("CustomLOCChannelGroupHardwareService")]
        public ICustomLOCChannelGroupHardwareService GroupService;

        [AppUri("GetModuleList")]
        public JArray GetGroupList([AppParameter] string param)
        {
            return this.GroupService.GetGroupList(param);
        }
    }
}

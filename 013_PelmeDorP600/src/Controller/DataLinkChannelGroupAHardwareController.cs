/*
 * Serves "GetGroupByName" under "/Hardware/Channel". It forwards the string parameter to the
 * injected DataLinkChannelGroupAHardwareService and returns its token unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Controller
{
    [AppController("/Hardware/Channel")]
    public class DataLinkChannelGroupAHardwareController
    {
        [AppResource("DataLinkChannelGroupAHardwareService")]
        public IDataLinkChannelGroupAHardwareService GroupService;

        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter] string param)
        {
            return GroupService.GetGroupByName(param);
        }
    }
}

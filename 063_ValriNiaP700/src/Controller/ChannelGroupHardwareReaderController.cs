/*
 * Maps /Hardware/ChannelGroup requests to the resource named ChannelGroupHardwareReader, the name
 * ChannelGroupHardwareReaderImpl registers under. GetGroupList returns group file names, and
 * GetGroupByName returns one group's JSON, or null for an unknown or out-of-folder name.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P700.Service;

namespace ValriNia.P700.Controller
{
    [AppController("/Hardware/ChannelGroup")]
    public class ChannelGroupHardwareReaderController
    {
        [AppResource("ChannelGroupHardwareReader")]
        public IChannelGroupHardwareReader HardwareReader;

        [AppUri("GetGroupList")]
        public JArray GetGroupList()
        {
            return HardwareReader.GetGroupList();
        }

        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter] string param)
        {
            return HardwareReader.GetGroupByName(param);
        }
    }
}

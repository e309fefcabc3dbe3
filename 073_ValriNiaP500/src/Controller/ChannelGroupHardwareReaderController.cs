/*
 * Maps the /Hardware/ChannelGroup routes GetGroupList and GetGroupByName onto the same-named
 * methods of HardwareReader.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using ValriNia.P500.Service;

namespace ValriNia.P500.Controller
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

        /// <summary>
        /// The name string arrives as the request parameter and is forwarded as is; the reader's
        /// result returns unchanged.
        /// </summary>
        [AppUri("GetGroupByName")]
        public JToken GetGroupByName([AppParameter] string param)
        {
            return HardwareReader.GetGroupByName(param);
        }

    }
}

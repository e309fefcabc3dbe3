using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    /// <summary>
    /// Routes /Remote/Slave/CI710/ChannelGroup/GetModuleList (a CI710 slave's auto-configure) to the
    /// CI710 channel group remoter with the request unchanged.
    /// </summary>
    [AppController("/Remote/Slave/CI710/ChannelGroup")]
    public class CI710ChannelGroupRemoteController
    {
        [AppResource("CI710ChannelGroupRemoter")]
        public ICI710ChannelGroupRemoter CI710Remoter;

        [AppUri("GetModuleList")]
        public void GetModuleList([AppParameter] JToken param)
        {
            CI710Remoter.GetModuleList(param);
        }
    }
}

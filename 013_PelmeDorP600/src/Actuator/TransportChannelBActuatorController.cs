/*
 * Exposes the channel list update under /Actuator/Channel, forwarding the JArray parameter
 * unchanged to the injected actuator.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Actuator
{
    [AppController("/Actuator/Channel")]
    public class TransportChannelBActuatorController
    {
        /// <summary>
        /// Matches the service name that TransportChannelBActuatorImpl registers.
        /// </summary>
        [AppResource("TransportChannelBActuator")]
        public ITransportChannelBActuator ChannelService;

        [AppUri("UpdateChannelList")]
        public void UpdateChannelList([AppParameter] JArray param)
        {
            ChannelService.UpdateChannelList(param);
        }
    }
}

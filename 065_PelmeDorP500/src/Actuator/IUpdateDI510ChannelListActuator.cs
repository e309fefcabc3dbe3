/*
 * Declares a DI510 UpdateChannelList taking one JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IUpdateDI510ChannelListActuator
    {
        void UpdateChannelList(JToken param);
    }
}

/*
 * Declares UpdateChannelList, which takes a JSON array of default channels and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Actuator
{
    public interface IUpdateDefaultChannelListActuator
    {
        void UpdateChannelList(JArray param);
    }
}

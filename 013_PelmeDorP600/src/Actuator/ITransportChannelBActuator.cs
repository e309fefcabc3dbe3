/*
 * Contract for updating the channel list from a JSON array.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Actuator
{
    public interface ITransportChannelBActuator
    {
        void UpdateChannelList(JArray param);
    }
}

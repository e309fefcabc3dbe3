/*
 * Contract for adding a channel group by name from a JSON token, returning a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Actuator
{
    public interface IDataLinkChannelGroupEActuator
    {
        string AddGroupByName(JToken param);
    }
}

/*
 * Declares one call that maps a JSON token parameter to a JSON token result.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
    public interface IGetChannelGroupRemoter
    {
        JToken GetIOC(JToken param);
    }
}

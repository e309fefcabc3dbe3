/*
 * Declares a group lookup by name returning a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupAHardwareService
    {
        JToken GetGroupByName(string param);
    }
}

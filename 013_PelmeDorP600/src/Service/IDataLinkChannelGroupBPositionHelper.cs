/*
 * Declares a position lookup from a string, returning a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupBPositionHelper
    {
        JToken GetPosition(string param);
    }
}

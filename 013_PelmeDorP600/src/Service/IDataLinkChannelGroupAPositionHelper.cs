/*
 * Declares a free position lookup mapping one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupAPositionHelper
    {
        JToken GetFreePosition(JToken param);
    }
}

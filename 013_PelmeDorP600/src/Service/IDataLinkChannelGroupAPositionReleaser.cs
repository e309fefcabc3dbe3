/*
 * Declares a position lookup mapping one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupAPositionReleaser
    {
        JToken GetPosition(JToken param);
    }
}

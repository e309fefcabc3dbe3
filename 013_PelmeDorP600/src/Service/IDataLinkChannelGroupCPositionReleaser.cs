/*
 * Declares freeing a position described by a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupCPositionReleaser
    {
        void FreePosition(JToken param);
    }
}

/*
 * Adds a free position lookup on top of the inherited AllocPosition operation.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupEPositionHelper : IDataLinkChannelGroupDPositionHelper
    {
        JToken GetFreePosition(JToken param);
    }
}

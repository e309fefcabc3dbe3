/*
 * Declares a free pointer lookup mapping one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupAMemoryHelper
    {
        JToken GetFreePointer(JToken param);
    }
}

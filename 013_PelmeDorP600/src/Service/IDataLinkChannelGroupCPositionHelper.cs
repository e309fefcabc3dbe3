/*
 * Declares a position lookup by name, mapping a JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupCPositionHelper
    {
        JToken GetPositionByName(JToken param);
    }
}

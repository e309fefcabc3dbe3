/*
 * Declares position allocation driven by a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupDPositionHelper
    {
        void AllocPosition(JToken param);
    }
}

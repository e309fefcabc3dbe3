/*
 * Declares adding a position from a JSON token, returning nothing.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IDataLinkChannelGroupHubAPositionHelper
    {
        void AddPosition(JToken param);
    }
}

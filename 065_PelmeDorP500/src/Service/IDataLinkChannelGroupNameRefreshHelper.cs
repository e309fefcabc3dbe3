/*
 * Refresh-side Generate: takes a JSON token and returns a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelGroupNameRefreshHelper
    {
        JToken Generate(JToken param);
    }
}

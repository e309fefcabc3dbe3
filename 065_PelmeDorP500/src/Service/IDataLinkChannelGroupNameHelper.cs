/*
 * Generate maps a JSON parameter token to a JSON result token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkChannelGroupNameHelper
    {
        JToken Generate(JToken param);
    }
}

/*
 * Declares a range lookup that maps one JSON token to another.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IAIChannelRangeConfigService
    {
        JToken GetRange(JToken param);
    }
}

/*
 * Looks up channel types from JSON parameters, as a list or as one entry.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IChannelTypeConfigService
    {
        JArray GetChannelTypeList(JToken param);
        JToken GetChannelType(JToken param);
    }
}

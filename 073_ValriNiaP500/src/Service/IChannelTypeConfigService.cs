/*
 * Declares a list query and a single-item query for channel types, both driven by JSON.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service
{
    public interface IChannelTypeConfigService
    {
        JArray GetChannelTypeList(JToken param);

        JToken GetChannelType(JToken param);
    }
}

/*
 * Returns a channel type list and a single channel type, each selected by a JSON token parameter.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Service
{
    public interface IChannelTypeConfigService
    {
        JArray GetChanneTypeList(JToken param);
        JToken GetChannelType(JToken param);
    }
}

/*
 * Declares channel type lookups by JSON token, returning either a list or a single type.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Service
{
    public interface IChannelTypeConfigService
    {
        JArray GetChanneTypeList(JToken param);

        JToken GetChannelType(JToken param);
    }
}

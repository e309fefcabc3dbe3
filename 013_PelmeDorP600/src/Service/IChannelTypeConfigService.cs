/*
 * Declares channel type lookups: a list as a JArray and a single one as a JToken.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service
{
    public interface IChannelTypeConfigService
    {
        JArray GetChanneTypeList(JToken param);

        JToken GetChannelType(JToken param);
    }
}

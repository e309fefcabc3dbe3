/*
 * Declares two lookups on JSON token input: GetChanneTypeList returns an array, GetChannelType one
 * token.
 */
namespace ValriNia.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IChannelTypeConfigService
    {
        #region 方法

        JArray GetChanneTypeList(JToken param);

        JToken GetChannelType(JToken param);

        #endregion
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 存储数据区的配置信息服务的接口
    /// </summary>
    public interface IMitsubishiPLCAddressPrefixConfigService
    {
        /// <summary>
        /// Returns every address prefix. The other lookups select one prefix by name or by size
        /// prefix.
        /// </summary>
        JArray GetAddressPrefixList();

        /// <summary>  
        /// 根据参数值
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetAddressPrefixByName(string param);

        /// <summary>  
        /// 根据参数值
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetAddressPrefixBySizePrefix(JToken param);

    }
}

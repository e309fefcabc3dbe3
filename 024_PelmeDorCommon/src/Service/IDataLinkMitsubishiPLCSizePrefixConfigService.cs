using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// 尺寸前缀配置信息服务的接口
    /// </summary>
    public interface IDataLinkMitsubishiPLCSizePrefixConfigService
    {
        /// <summary>
        ///  全部前缀列表
        /// </summary>
        /// <returns></returns>
        JArray GetAllSizePrefixList();

        /// <summary>
        /// 根据数据类型查询前缀字符
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JArray GetSizePrefixList(string param);

        /// <summary>
        /// 根据尺寸前缀字符查询类型
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetSizePrefix(JToken param);
    }
}

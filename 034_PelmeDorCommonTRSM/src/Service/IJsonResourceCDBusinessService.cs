using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// Mirrors IJsonResourceCDService: takes an already parsed { "Key":"value" } token, not a
    /// string, and returns one ResourceInfo object.
    /// </summary>
    public interface IJsonResourceCDBusinessService
    {
        /// <summary>
        /// 根据key获取资源
        /// </summary>
        /// <param name="param">查询key,格式为：{ "Key":"value" }</param>
        /// <returns>资源数据 返回 ResourceInfo 格式 json对象</returns>
        JToken GetResourceByKey(JToken param);
    }
}

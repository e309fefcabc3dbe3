using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 查询资源
    /// </summary>
    public interface IJsonResourceCDService
    {
        /// <summary>
        /// 根据key获取资源
        /// </summary>
        /// <param name="param">查询key,格式为：{ "Key":"value" }</param>
        /// <returns>资源数据 返回 ResourceInfo 格式 json对象</returns>
        JToken GetResourceByKey(JToken param);
    }
}

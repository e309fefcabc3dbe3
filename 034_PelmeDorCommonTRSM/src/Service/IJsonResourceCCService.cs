using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 查询资源
    /// </summary>
    public interface IJsonResourceCCService
    {
        /// <summary>
        /// 根据父Id查询资源
        /// </summary>
        /// <param name="param">json数据格式：{ "PARENT_ID":value }</param>
        /// <returns>资源信息,返回 ResourceInfo 格式 json数组对象</returns>
        JToken GetResourceByParentId(string param);
    }
}

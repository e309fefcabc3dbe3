using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文档应用服务接口
    /// </summary>
    public interface ITextResourceBDService
    {
        /// <summary>
        /// 根据父项获取文档资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源</returns>
        JToken GetResourceByParentId(string param);
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文档应用服务接口
    /// </summary>
    public interface ITextResourceBCService
    {
        /// <summary>
        /// 获取文档资源列表
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源列表</returns>
        JArray GetResourceList(string param);
    }
}

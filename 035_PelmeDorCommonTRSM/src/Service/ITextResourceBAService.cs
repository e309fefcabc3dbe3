using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本应用服务接口
    /// </summary>
    public interface ITextResourceBAService
    {
        /// <summary>
        /// 添加文档资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文档资源Id</returns>
        string AddResource(JToken param);
    }
}

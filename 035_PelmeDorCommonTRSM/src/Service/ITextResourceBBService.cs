using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文档应用服务接口
    /// </summary>
    public interface ITextResourceBBService
    {
        /// <summary>
        /// 删除文档资源
        /// </summary>
        /// <param name="param">参数</param>
        void DeleteResource(string param);
    }
}

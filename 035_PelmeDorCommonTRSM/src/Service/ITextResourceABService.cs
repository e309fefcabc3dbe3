using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本应用服务接口
    /// </summary>
    public interface ITextResourceABService
    {
        /// <summary>
        /// 删除文本资源
        /// </summary>
        /// <param name="param">参数</param>
        void DeleteResource(string param);
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本应用服务接口
    /// </summary>
    public interface ITextResourceACService
    {
        /// <summary>
        /// 获取文本资源
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>资源数据</returns>
        string GetResource(string param);
    }
}

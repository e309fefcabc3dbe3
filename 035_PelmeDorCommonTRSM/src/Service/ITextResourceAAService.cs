using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本应用服务接口
    /// </summary>
    public interface ITextResourceAAService
    {
        /// <summary>
        /// 添加文本资源
        /// </summary>
        /// <param name="resourceId">资源Id</param>
        /// <param name="dataStr">资源数据</param>
        void AddResource(string resourceId, string dataStr);
    }
}

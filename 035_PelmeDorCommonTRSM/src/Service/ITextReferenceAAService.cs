using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用应用服务接口
    /// </summary>
    public interface ITextReferenceAAService
    {
        /// <summary>
        /// 添加文本引用
        /// </summary>
        /// <param name="param">参数</param>
        void AddReference(JToken param);
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用应用服务接口
    /// </summary>
    public interface ITextReferenceAEService
    {
        /// <summary>
        /// 根据键获取文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用</returns>
        JToken GetReferenceByKey(JToken param);
    }
}

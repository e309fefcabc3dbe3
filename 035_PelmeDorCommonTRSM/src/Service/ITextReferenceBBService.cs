using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用应用服务接口
    /// </summary>
    public interface ITextReferenceBBService
    {
        /// <summary>
        /// 根据键更新文本引用
        /// </summary>
        /// <param name="param">参数</param>
        void UpdateReferenceByKey(JToken param);
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用业务服务接口
    /// </summary>
    public interface ITextReferenceACBusinessService
    {
        /// <summary>
        /// 删除文本引用列表
        /// </summary>
        /// <param name="param">参数</param>
        void DeleteReferenceList(string param);
    }
}

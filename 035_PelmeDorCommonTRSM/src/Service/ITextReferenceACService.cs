using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用应用服务接口
    /// </summary>
    public interface ITextReferenceACService
    {
        /// <summary>
        /// 删除文本引用列表
        /// </summary>
        /// <param name="param">参数</param>
        void DeleteReferenceList(string param);
    }
}

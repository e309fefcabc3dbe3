using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 文本引用服务接口
    /// </summary>
    public interface ITextReferenceService
    {
        /// <summary>
        /// 添加文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用Id</returns>
        string AddReference(JToken param);

        /// <summary>
        /// 更新文本引用
        /// </summary>
        /// <param name="param">参数</param>
        void UpdateReference(JToken param);

        /// <summary>
        /// 删除文本引用列表
        /// </summary>
        /// <param name="param">参数</param>
        void DeleteReferenceList(string param);

        /// <summary>
        /// 根据父项获取文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用</returns>
        JToken GetReferenceByParentId(string param);

        /// <summary>
        /// 根据键获取文本引用
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>文本引用</returns>
        JToken GetReferenceByKey(JToken param);
    }
}

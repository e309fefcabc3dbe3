using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// Front-facing contract for text resources. Results are JSON tokens or arrays;
    /// GetResourceByKey here returns a JToken, while the matching business and data contracts
    /// return a string for the same lookup.
    /// </summary>
    public interface ITextResourceService
    {
        /// <summary>
        /// 新增常规文本资源（非QC外来物项）
        /// </summary>
        /// <param name="param">发布编号及文本资源列表</param>
        string AddResource(JToken param);

        /// <summary>
        /// 以项目发布任务编号为维度删除常规文本资源（非QC外来物项）
        /// </summary>
        /// <param name="param">发布编号</param>
        void DeleteResource(string param);

        /// <summary>
        /// 以项目发布任务编号为维度获取常规文本资源（非QC外来物项）
        /// </summary>
        /// <param name="param">发布编号</param>
        JArray GetResourceList(string param);

        /// <summary>
        /// 通过父节点ID获取文本资源
        /// </summary>
        /// <param name="param">父ID</param>
        JToken GetResourceByParentId(string param);

        /// <summary>
        /// 通过key获取文本资源
        /// </summary>
        /// <param name="param">sysDictID及key</param>
        JToken GetResourceByKey(JToken param);
    }
}

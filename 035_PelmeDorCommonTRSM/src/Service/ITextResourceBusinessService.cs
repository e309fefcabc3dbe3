using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// Key lookup whose parameter carries both the text resource list and the key, unlike
    /// ITextResourceCDBusinessService, which takes only the key token. It returns a JToken rather
    /// than a string.
    /// </summary>
    public interface ITextResourceBEService
    {
        /// <summary>
        /// 通过key获取文本资源
        /// </summary>
        /// <param name="param">文本资源列表和key</param>
        JToken GetResourceByKey(JToken param);
    }
    /// <summary>
    /// 新增文本资源
    /// </summary>
    public interface ITextResourceCABusinessService
    {
        /// <summary>
        /// 新增常规文本资源（非QC外来物项）
        /// </summary>
        /// <param name="param">文本资源列表</param>
        void AddResource(JToken param);
    }

    /// <summary>
    /// 删除文本资源
    /// </summary>
    public interface ITextResourceCBBusinessService
    {
        /// <summary>
        /// 以项目发布任务编号为维度删除常规文本资源（非QC外来物项）
        /// </summary>
        /// <param name="param">sysDictID</param>
        void DeleteResourceList(string param);
    }
    /// <summary>
    /// 通过父节点ID查找文本资源
    /// </summary>
    public interface ITextResourceCCBusinessService
    {
        /// <summary>
        /// 通过父节点ID获取文本资源
        /// </summary>
        /// <param name="param">父ID</param>
        string GetResourceByParentId(string param);
    }
    /// <summary>
    /// 通过key查找文本资源
    /// </summary>
    public interface ITextResourceCDBusinessService
    {
        /// <summary>
        /// Looks up a text resource by key. Unlike ITextResourceBEService.GetResourceByKey, the
        /// result is returned as a string, not a JToken.
        /// </summary>
        string GetResourceByKey(JToken param);
    }
}

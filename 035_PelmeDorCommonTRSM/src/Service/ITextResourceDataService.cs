using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service
{
    /// <summary>
    /// 新增文本信息
    /// </summary>
    public interface ITextResourceCAService
    {
        /// <summary>
        /// 新增文本信息
        /// </summary>
        /// <param name="param">文本资源</param>
        void AddResource(JToken param);
    }

    /// <summary>
    /// 删除文本信息
    /// </summary>
    public interface ITextResourceCBService
    {
        /// <summary>
        /// 通过sysDictID删除文本信息
        /// </summary>
        /// <param name="param">文本资源sysDictID</param>
        void DeleteResourceList(string param);
    }
    /// <summary>
    /// 通过父节点ID查找文本资源
    /// </summary>
    public interface ITextResourceCCService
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
    public interface ITextResourceCDService
    {
        /// <summary>
        /// 通过key获取文本资源
        /// </summary>
        /// <param name="param">文本资源key</param>
        string GetResourceByKey(JToken param);
    }
}

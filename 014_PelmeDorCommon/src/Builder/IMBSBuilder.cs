using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// MBS的节点构造器
    /// </summary>
    public interface IMBSBuilder
    {
        /// <summary>
        /// 根据父节点（MBS节点的父节点）id，获取MBS节点的Json信息
        /// </summary>
        /// <param name="param">父节点id</param>
        /// <returns>MBS的Json信息</returns>
        JToken GetMBSByParentId(string param);
    }
}

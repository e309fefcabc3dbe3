using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder
{
    /// <summary>
    /// MBS变量的节点构造器
    /// </summary>
    public interface IMBSVariableBuilder
    {
        /// <summary>
        /// 根据id，获取MBS变量列表的Json信息
        /// </summary>
        /// <param name="param">id</param>
        /// <returns>MBS变量列表的Json信息</returns>
        JArray GetVariableList(string param);
    }
}

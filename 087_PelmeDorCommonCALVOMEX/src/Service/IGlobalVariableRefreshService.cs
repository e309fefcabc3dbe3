using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量刷新服务
    /// </summary>
    public interface IGlobalVariableRefreshService
    {
        /// <summary>
        /// 更新全局变量
        /// </summary>
        /// <param name="param">待更新的变量信息</param>
        void UpdateVariable(JToken param);
    }
}

using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 变量观察服务
    /// </summary>
    public interface IGlobalVariableObserverService
    {
        /// <summary>
        /// 更新全局变量
        /// </summary>
        /// <param name="param">待更新变量</param>
        void UpdateVariable(JToken param);
    }
}

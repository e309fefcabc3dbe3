using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    /// <summary>
    /// 组观察服务
    /// </summary>
    public interface IGlobalGroupObserverService
    {
        /// <summary>
        /// 更新全局变量组的组名
        /// </summary>
        /// <param name="param">待更新的变量组</param>
        void UpdateGroup(JToken param);
    }
}

using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义容器传输服务
    /// </summary>
    public interface ITransportCustomCIService
    {
        /// <summary>
        /// 修改容器
        /// </summary>
        /// <param name="param"></param>
        void UpdateCI(JToken param);
    }
}

using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义设备传输服务
    /// </summary>
    public interface ITransportCustomCPUService
    {
        /// <summary>
        /// 修改设备
        /// </summary>
        /// <param name="param"></param>
        void UpdateCPU(JToken param);
    }
}

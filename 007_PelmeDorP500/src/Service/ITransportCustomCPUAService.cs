/*
 * Declares one transport method, UpdateCPU, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义设备传输服务
    /// </summary>
    public interface ITransportCustomCPUAService
    {
        void UpdateCPU(JToken param);
    }
}

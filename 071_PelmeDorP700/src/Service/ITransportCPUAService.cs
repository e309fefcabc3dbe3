using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 传输层CPUA服务。
    /// </summary>
    public interface ITransportCPUAService
    {
        /// <summary>
        /// 更新CPU。
        /// </summary>
        /// <param name="param"></param>
        void UpdateCPU(JToken param);
    }
}

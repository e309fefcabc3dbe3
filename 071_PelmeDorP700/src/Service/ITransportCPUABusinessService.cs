/*
 * Declares updating a CPU described by one JToken parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 传输层CPUA业务服务。
    /// </summary>
    public interface ITransportCPUABusinessService
    {
        void UpdateCPU(JToken param);
    }
}

/*
 * Declares adding a CPU passed as one JToken, with nothing returned.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层CPUA业务服务。
    /// </summary>
    public interface IDataLinkCPUABusinessService
    {
        void AddCPU(JToken param);
    }
}

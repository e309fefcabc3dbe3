using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 数据链路层CPUA服务。
    /// </summary>
    public interface IDataLinkCPUAService
    {
        /// <summary>
        /// 添加CPU。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        string AddCPU(JToken param);
    }
}

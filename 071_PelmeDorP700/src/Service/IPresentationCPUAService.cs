using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 表展层CPUA服务。
    /// </summary>
    public interface IPresentationCPUAService
    {
        /// <summary>
        /// 获取CPU。
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        JToken GetCPU(string param);
    }
}

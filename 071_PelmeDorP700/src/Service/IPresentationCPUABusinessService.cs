/*
 * Declares fetching a CPU as a JToken by one string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 表展层CPUA业务服务。
    /// </summary>
    public interface IPresentationCPUABusinessService
    {
        JToken GetCPU(string param);
    }
}

/*
 * Business contract with one method, AddCPU, taking its input as a JSON token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPU业务服务
    /// </summary>
    public interface IDataLinkCustomCPUCBusinessService
    {
        void AddCPU(JToken param);
    }
}

/*
 * Declares one business method, AddCustomCPUIOByName, which takes its input as a JSON token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPUIO业务服务接口
    /// </summary>
    public interface IDataLinkCustomCPUFBusinessService
    {
        void AddCustomCPUIOByName( JToken param );
    }
}

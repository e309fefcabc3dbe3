/*
 * Declares one method, AddCPU, that takes its CPU data as a JSON token.
 */
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义CPU数据连接服务接口
    /// </summary>
    public interface IDataLinkCustomCPUCService
    {
        void AddCPU(JToken param);
    }
}

/*
 * Declares one transport method, UpdateCI, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义容器传输服务
    /// </summary>
    public interface ITransportCustomCIAService
    {
        void UpdateCI(JToken param);
    }
}

/*
 * Declares one transport method, UpdateLOC, taking a JSON token and returning nothing.
 */
using Newtonsoft.Json.Linq;
using TorvoLin.Service;

namespace PelmeDor.P500.Service
{
    /// <summary>
    /// 自定义库位传输服务
    /// </summary>
    public interface ITransportCustomLOCAService
    {
        void UpdateLOC(JToken param);
    }
}

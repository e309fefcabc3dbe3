/*
 * Declares adding a slave COM protocol, updating its timeout, and listing protocols by string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站COM（串口）设备协议服务。
    /// </summary>
    public interface ISlaveCOMProtocolService
    {
        string AddProtocol(JToken param);
        void UpdateTimeout(JToken param);

        JArray GetProtocolList(string param);
    }
}

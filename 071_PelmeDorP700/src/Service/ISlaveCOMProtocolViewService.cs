/*
 * Declares listing slave COM protocols as a JArray for one string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// 从站COM（串口）设备协议视图服务。
    /// </summary>
    public interface ISlaveCOMProtocolViewService
    {
        JArray GetProtocolList(string param);

    }
}

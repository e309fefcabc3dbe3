/*
 * Declares listing ModBus COM port baud rates and looking up a single baud rate by its name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus协议的COM口通讯波特率配置服务。
    /// </summary>
    public interface IModBusCOMPortBaudRateConfigService
    {
        JArray GetBaudRateList();
        JToken GetBaudRateByName(string param);
    }
}

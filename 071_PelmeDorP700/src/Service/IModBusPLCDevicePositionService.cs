/*
 * Declares listing ModBus PLC device positions for one string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus PLC设备站号服务。
    /// </summary>
    public interface IModBusPLCDevicePositionService
    {
        JArray GetPositionList(string param);
    }
}

/*
 * Declares adding, updating and deleting ModBus PLC devices; adding returns a string and deleting
 * takes a string key.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus PLC设备业务服务。
    /// </summary>
    public interface IModBusPLCDeviceBusinessService
    {
        string AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
    }
}

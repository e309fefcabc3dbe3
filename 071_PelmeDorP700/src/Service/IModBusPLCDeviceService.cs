/*
 * Declares adding, deleting and flushing ModBus PLC devices, each as a list or one at a time, plus
 * updating a single device.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Service
{
    /// <summary>
    /// ModBus PLC设备服务。
    /// </summary>
    public interface IModBusPLCDeviceService
    {
        /// <summary>
        /// The list and single add overloads both take a JToken parameter next to the device data,
        /// and only the single form returns a string.
        /// </summary>
        void AddDeviceList(JToken param, JArray plcJArray);
        string AddDevice(JToken param, JToken plcJToken);
        void UpdateDevice(JToken param);

        void DeleteDeviceList(string param);
        void DeleteDevice(string param);

        void FlushDeviceList(JToken param);
        void FlushDevice(JToken param, JToken plcJToken);

    }
}

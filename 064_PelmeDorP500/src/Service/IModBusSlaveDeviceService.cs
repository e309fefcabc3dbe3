/*
 * Service contract for ModBus slave devices: add returns a string, and update and delete take
 * JTokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IModBusSlaveDeviceService
    {
        /// <summary>
        /// Takes two JTokens and returns a string result.
        /// </summary>
        string AddDevice(JToken param, JToken slaveJToken);
        void UpdateDevice(JToken param);
        void DeleteDevice(JToken param);
    }
}

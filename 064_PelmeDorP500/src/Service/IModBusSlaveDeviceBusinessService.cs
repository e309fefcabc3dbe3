/*
 * Business contract with a JToken-based update and a string-keyed delete.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface IModBusSlaveDeviceBusinessService
    {
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
    }
}

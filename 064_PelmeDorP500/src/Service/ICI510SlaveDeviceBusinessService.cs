/*
 * Business contract for CI510 slave devices: two JToken-based operations and a string-keyed
 * delete.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ICI510SlaveDeviceBusinessService
    {
        void AddIO(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
    }
}

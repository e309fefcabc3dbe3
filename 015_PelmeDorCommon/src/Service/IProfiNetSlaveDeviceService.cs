/*
 * Declares the device operations: an add that returns a string, an update by token, and deletion,
 * single fetch, and list fetch by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceService
    {
        string AddDevice(JToken param);
        void UpdateDevice(JToken param);
        void DeleteDevice(string param);
        JToken GetDevice(string param);
        JArray GetDeviceList(string param);
    }
}

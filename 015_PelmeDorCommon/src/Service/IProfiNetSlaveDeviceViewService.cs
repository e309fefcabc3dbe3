/*
 * Declares two lookups: a device list by a string, and a single device by a string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceViewService
    {
        JArray GetDeviceList(string param);
        JToken GetDevice(string param);
    }
}

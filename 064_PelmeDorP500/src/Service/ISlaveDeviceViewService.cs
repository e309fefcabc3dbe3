/*
 * Read contract returning a device list or one device, both by string.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ISlaveDeviceViewService
    {
        JArray GetDeviceList(string param);
        JToken GetDevice(string param);
    }
}

/*
 * Reader contract returning all slave devices, or one looked up by name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Service
{
    public interface ISlaveDeviceHardwareReader
    {
        JArray GetDeviceList();
        JToken GetDeviceByName(string param);
    }
}

/*
 * Contract that maps a string argument to a JArray through GetDeviceList.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ISlaveDeviceBuilder
    {
        JArray GetDeviceList(string param);
    }
}

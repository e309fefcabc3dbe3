/*
 * Contract that turns one JToken into another JToken through GetDevice.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface IModBusSlaveDeviceBuilder
    {
        JToken GetDevice(JToken param);
    }
}

/*
 * Contract that turns a JSON token into a ModBus slave device token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface IModBusSlaveDeviceBuilder
    {
        JToken GetDevice(JToken param);
    }
}

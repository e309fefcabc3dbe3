/*
 * Contract that turns one JToken into another JToken through GetDevice.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ICI510SlaveDeviceBuilder
    {
        JToken GetDevice(JToken param);
    }
}

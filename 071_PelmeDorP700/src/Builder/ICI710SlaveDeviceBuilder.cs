/*
 * Contract that turns a JSON token into a CI710 slave device token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface ICI710SlaveDeviceBuilder
    {
        JToken GetDevice(JToken param);
    }
}

/*
 * Contract that turns a JSON token into a CM710 slave device token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface ICM710SlaveDeviceBuilder
    {
        JToken GetDevice(JToken param);
    }
}

/*
 * Contract that turns a JSON token into a CM720 slave device token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Builder
{
    public interface ICM720SlaveDeviceBuilder
    {
        JToken GetDevice(JToken param);
    }
}

/*
 * Contract that turns a JSON token into a CI710 slave device token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ICI710SlaveDeviceAdapter
    {
        JToken GetDevice(JToken param);
    }
}

/*
 * Contract that turns a JSON token into a CM710 slave device token.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface ICM710SlaveDeviceAdapter
    {
        JToken GetDevice(JToken param);
    }
}

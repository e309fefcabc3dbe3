/*
 * Declares a lookup that maps a JSON token query to a single device token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceAHardwareService
    {
        JToken GetDevice(JToken param);
    }
}

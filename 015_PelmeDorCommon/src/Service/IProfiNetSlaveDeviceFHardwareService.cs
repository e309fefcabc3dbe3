/*
 * Declares a device lookup by GSD id whose token-in, token-out signature matches the C and E
 * contracts.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceFHardwareService
    {
        JToken GetDeviceByGSDId(JToken param);
    }
}

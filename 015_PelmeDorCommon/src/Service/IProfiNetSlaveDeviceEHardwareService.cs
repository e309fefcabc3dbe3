/*
 * Declares a device lookup by GSD id whose signature matches the C hardware contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceEHardwareService
    {
        JToken GetDeviceByGSDId(JToken param);
    }
}

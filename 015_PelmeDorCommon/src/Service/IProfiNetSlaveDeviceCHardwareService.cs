/*
 * Declares fetching a device by GSD id, where both the query and the result are JSON tokens.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceCHardwareService
    {
        JToken GetDeviceByGSDId(JToken param);
    }
}

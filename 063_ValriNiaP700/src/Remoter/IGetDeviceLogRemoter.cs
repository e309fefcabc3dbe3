/*
 * Declares a device log request that takes a JSON token parameter and returns no value.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
    public interface IGetDeviceLogRemoter
    {
        void GetDeviceLog(JToken param);
    }
}

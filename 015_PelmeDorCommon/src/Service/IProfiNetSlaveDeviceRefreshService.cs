/*
 * Declares one void UpdateDevcie operation that takes a single JSON token argument.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IProfiNetSlaveDeviceRefreshService
    {
        void UpdateDevcie(JToken param);
    }
}

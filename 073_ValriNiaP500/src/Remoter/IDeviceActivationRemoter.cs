/*
 * Declares ActiveDevice, which takes a JSON parameter and returns no result.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IDeviceActivationRemoter
    {
        void ActiveDevice(JToken param);
    }
}

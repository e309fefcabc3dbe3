/*
 * Declares a device restart call that takes a JSON token parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
    public interface IRebootDeviceRemoter
    {
        void RestartDevice(JToken param);
    }
}

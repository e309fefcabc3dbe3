/*
 * Declares a device activation call that takes a JSON token parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;
namespace ValriNia.P700.Remoter
{
    public interface IDeviceActivationRemoter
    {
        void ActiveDevice(JToken param);
    }
}

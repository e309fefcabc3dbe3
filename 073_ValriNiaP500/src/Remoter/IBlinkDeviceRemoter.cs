/*
 * Declares BlinkDevice, which takes a JSON parameter and returns no result.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Remoter
{
    public interface IBlinkDeviceRemoter
    {
        void BlinkDevice(JToken param);
    }
}

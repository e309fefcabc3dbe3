/*
 * Declares a device reset call that takes a JSON token parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
    public interface IResetDeviceRemoter
    {
        void ResetDevice(JToken param);
    }
}

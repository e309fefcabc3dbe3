/*
 * Contract mapping a JSON parameter to a JSON device description.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Remoter
{
    public interface IDeviceRemoter
    {
        JToken GetDevice(JToken param);
    }
}

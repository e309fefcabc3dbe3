/*
 * Contract for updating a CM720 slave device from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IUpdateCM720SlaveDeviceActuator
    {
        void UpdateDevice(JToken param);
    }
}

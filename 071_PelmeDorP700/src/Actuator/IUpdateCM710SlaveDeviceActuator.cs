/*
 * Contract for updating a CM710 slave device from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IUpdateCM710SlaveDeviceActuator
    {
        void UpdateDevice(JToken param);
    }
}

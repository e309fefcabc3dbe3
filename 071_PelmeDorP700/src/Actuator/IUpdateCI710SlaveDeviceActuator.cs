/*
 * Contract for updating a CI710 slave device from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IUpdateCI710SlaveDeviceActuator
    {
        void UpdateDevice(JToken param);
    }
}

/*
 * Contract for updating a ModBus slave device from a JSON token.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IUpdateModBusSlaveDeviceActuator
    {
        void UpdateDevice(JToken param);
    }
}

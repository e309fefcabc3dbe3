/*
 * Contract for deleting a ModBus slave device from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IDeleteModBusSlaveDeviceActuator
    {
        void DeleteDevice(string param);
    }
}

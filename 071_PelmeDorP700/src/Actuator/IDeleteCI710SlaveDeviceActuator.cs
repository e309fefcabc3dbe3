/*
 * Contract for deleting a CI710 slave device from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IDeleteCI710SlaveDeviceActuator
    {
        void DeleteDevice(string param);
    }
}

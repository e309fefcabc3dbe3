/*
 * Contract for deleting a CM710 slave device from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IDeleteCM710SlaveDeviceActuator
    {
        void DeleteDevice(string param);
    }
}

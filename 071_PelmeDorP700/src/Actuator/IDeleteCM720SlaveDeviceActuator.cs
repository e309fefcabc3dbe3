/*
 * Contract for deleting a CM720 slave device from a string parameter.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P700.Actuator
{
    public interface IDeleteCM720SlaveDeviceActuator
    {
        void DeleteDevice(string param);
    }
}

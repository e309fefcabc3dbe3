/*
 * Contract with one DeleteDevice operation that takes a string and returns nothing.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IDeleteModBusSlaveDeviceActuator
    {
        void DeleteDevice(string param);
    }
}

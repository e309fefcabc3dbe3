/*
 * Contract for one operation that takes a plain string and returns nothing.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IAddCI510SlaveDeviceActuator
    {
        void AddDevice(string param);
    }
}

/*
 * Contract with one delete operation keyed by a string and returning nothing.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IDeleteCI510SlaveDeviceActuator
    {
        void DeleteDevice(string param);
    }
}

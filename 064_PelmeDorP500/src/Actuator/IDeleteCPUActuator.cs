/*
 * Contract with a single DeleteCPU operation that takes a string and returns void.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IDeleteCPUActuator
    {
        void DeleteCPU(string param);
    }
}

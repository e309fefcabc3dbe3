/*
 * Contract for deleting a CPU from a single string parameter.
 */
namespace PelmeDor.P700.Actuator
{
    public interface IDeleteCPUActuator
    {
        void DeleteCPU(string param);
    }
}

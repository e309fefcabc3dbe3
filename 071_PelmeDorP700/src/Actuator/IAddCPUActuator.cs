/*
 * Contract for adding a CPU from a single string parameter.
 */
namespace PelmeDor.P700.Actuator
{
    public interface IAddCPUActuator
    {
        void AddCPUByName(string param);
    }
}

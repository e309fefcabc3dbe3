/*
 * Declares the CPU add-by-name call, which takes a string and returns nothing.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IAddCustomCPUByNameActuator
    {
        void AddCustomCPUByName(string param);
    }
}

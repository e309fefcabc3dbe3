/*
 * Contract for one operation, AddCPUByName, that takes a string and returns nothing.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IAddCPUActuator
    {
        void AddCPUByName(string param);
    }
}

/*
 * Declares the CPUIO add-by-name call, taking a JSON token and returning nothing.
 */
namespace PelmeDor.P500.Actuator
{
    public interface IAddCustomCPUIOByNameActuator
    {
        void AddCustomCPUIOByName(Newtonsoft.Json.Linq.JToken param);
    }
}
